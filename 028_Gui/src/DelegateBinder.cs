/*
 * Creates a delegate of the stored type from the dynamic method, with target bound as its first
 * argument.
 */
using System;
using System.Reflection.Emit;

internal sealed class DelegateBinder
{
    private DynamicMethod dynamicMethod;
    private Type delegateType;
    public Delegate CreateBoundDelegate(object target)
    {
        Delegate bound = this.dynamicMethod.CreateDelegate(this.delegateType, target);
        return bound;
    }
}
