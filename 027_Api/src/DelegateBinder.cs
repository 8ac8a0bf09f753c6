/*
 * Wraps a stored DynamicMethod so it can be turned into a delegate of the stored type, closed over
 * the object given as its first argument.
 */
using System.Reflection.Emit;
using System;

sealed class DelegateBinder
{
    DynamicMethod _dynamicMethod;
    Type _delegateType;

    public Delegate CreateBoundDelegate(object obj)
    {
        Delegate bound = _dynamicMethod.CreateDelegate(_delegateType, obj);
        return bound;
    }
}
