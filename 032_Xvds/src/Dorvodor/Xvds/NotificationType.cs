/*
 * [Flags] notification kinds, where NewValue is 0, the value when no flag is set.
 */
namespace Dorvodor.Xvds
{
    using System;


    [Flags]
    public enum NotificationType
    {
        NewValue = 0,
        ChangedValue = 1,
        ErrorValue = 2,
        ForceNotify = 4
    }
}
