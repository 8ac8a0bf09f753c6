/*
 * Callback that receives a message as an IntPtr plus an object context.
 */
namespace Dorvodor.Xvds
{
    using System;


    public delegate void NotifyCallback(IntPtr Message, object Context);
}
