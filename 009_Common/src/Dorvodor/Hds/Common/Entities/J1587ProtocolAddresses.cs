namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Selectable Protocol Address Types for J1587 correspond to:
    /// Internal Diagnose MID Values
    /// 128 = MID 43 = Engine Controller 1
    /// 130 = MID 49 = Transmission Controller 1
    /// 136 = MID 51 = Brake System Controller
    /// 137 = MID 63 = Brake System Controller - Trailer 1
    /// 138 = MID 64 = Brake System Controller - Trailer 2
    /// 175 = MID 128 = Engine Controller 2
    /// 176 = MID 130 = Transmission Controller 2
    /// </summary>
    public enum J1587ProtocolAddresses
    {
        /// <summary>The engine 1</summary>
        Engine1 = 0x80,

        /// <summary>The transmission1</summary>
        Transmission1 = 0x82,

        /// <summary>The brakes system controller</summary>
        BrakesSystemController = 0x88,

        /// <summary>The brakes trailer1</summary>
        BrakesTrailer1 = 0x89,

        /// <summary>The brakes trailer2</summary>
        BrakesTrailer2 = 0x8A,

        /// <summary>The engine2</summary>
        Engine2 = 0xAF,

        /// <summary>The transmission2</summary>
        Transmission2 = 0xB0
    }
}
