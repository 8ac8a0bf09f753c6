/*
 * Callback that reports power source, battery status and charge value, plus an IntPtr.
 */
namespace Dorvodor.Xvds
{
    using System;


    public delegate void PowerNotificationCallback(IntPtr Param, PowerSource PowerSource,
        BatteryStatus BatteryStatus, int BatteryChargeValue);
}
