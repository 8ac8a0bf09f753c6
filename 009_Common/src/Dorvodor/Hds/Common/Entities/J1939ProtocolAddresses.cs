namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Selectable Protocol Address Types for J1939 
    /// correspond to Calibration SA number
    /// </summary>
    public enum J1939ProtocolAddresses
    {
        /// <summary>The engine controller 1</summary>
        Engine1 = 0,

        /// <summary>The engine controller 2</summary>
        Engine2 = 1,

        /// <summary>The transmission controller1</summary>
        Transmission1 = 3,

        /// <summary>The transmission controller2</summary>
        Transmission2 = 4,

        /// <summary>The brake/system controller </summary>
        BrakesSystemController = 11,

        /// <summary>The brake(integral) systems controller</summary>
        BrakesDriveAxle1 = 13,

        /// <summary>The brake system controller brake 2</summary>
        BrakesDriveAxle2 = 14,

        /// <summary>The exhaust aftertreatment system</summary>
        ExhaustAftertreatmentSystem = 61
    }
}
