/*
 * Names brake systems as flags with implicit values 0 to 3, so AirHydraulic (3) equals Air (1) |
 * Hydraulic (2).
 */
#region

using System;

#endregion

namespace Dorvodor.Vehicle.RALVOMEX
{
    [Flags]
    public enum RalvomexBrakeType
    {
        Unknown,
        Air,
        Hydraulic,
        AirHydraulic
    }
}
