/*
 * Has the same parameter types as PowerNotificationCallback and differs only in its names.
 */
namespace Dorvodor.Xvds
{
    using System;


    public delegate void PowerNotificationCalllbackEventHandler(IntPtr param, PowerSource powerSource, 
        BatteryStatus batteryFlag, int batteryCurrentChargeValue);
}
