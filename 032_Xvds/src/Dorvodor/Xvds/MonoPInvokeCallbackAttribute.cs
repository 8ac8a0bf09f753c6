/*
 * Attribute whose constructor takes a type and stores nothing.
 */
using System;

namespace Dorvodor.Xvds
{
    internal class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t)
        {
        }
    }
}
