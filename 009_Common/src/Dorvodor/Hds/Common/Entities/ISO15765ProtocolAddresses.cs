namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Address Types for ISO15765 protocol
    /// </summary>
    public enum ISO15765ProtocolAddresses
    {
        /// <summary>The engine controller</summary>
        Engine1 = 0,

        /// <summary>
        /// 7E0 address for EMS.
        /// </summary>
        Engine1_7E0 = 2016,

        /// <summary>
        /// The Torronix ems address
        /// </summary>
        TorronixEms = 16,

        /// <summary>The Engine2
        /// Brake controller</summary>
        BrakesSystemController1 = 11,

        /// <summary>The Engine ISO15765 2.0
        /// Brake controller</summary>
        BrakesSystemController2 = 579,

        /// <summary>
        /// 7E0 address for ABS.
        /// </summary>
        BrakesSystemController3 = 2021,

        /// <summary>
        /// The Torronix ABS address
        /// </summary>
        TorronixBrakes = 40,

        /// <summary>The Transmission Controller ISO15765 1.0</summary>
        Transmission1 = 3,

        /// <summary>The Transmission ISO15765 2.0</summary>
        Transmission2 = 2017,

        /// <summary>
        /// 7E0 address for Transmission.
        /// </summary>
        Transmission3 = 2018,

        /// <summary>
        /// The Torronix Transmission address
        /// </summary>
        TorronixTrans = 24,

        /// <summary>
        /// The DCU address
        /// </summary>
        DCU = 61,

        /// <summary>
        /// The BCU address
        /// </summary>
        BCU = 156
    }
}
