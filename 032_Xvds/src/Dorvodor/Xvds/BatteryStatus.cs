/*
 * Battery state as bit flags; Unknown (255) sets every bit up to NoBattery, so HasFlag(High) is
 * true for it.
 */
using System;

namespace Dorvodor.Xvds
{
    [Flags]
    public enum BatteryStatus : short
    {
        High = 1,
        Low = 2,
        Critical = 4,
        Charging = 8,
        NoBattery = 128,
        HighAndCharging = High | Charging,
        LowAndCharging = Low | Charging,
        CriticalAndCharging = Critical | Charging,
        Unknown = 255,
    }
}
