namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// Identifies the different types of RepairConnect protocols.
    /// </summary>
    public enum RepairConnectProtocol
    {
        /// <summary>
        /// J1708.
        /// </summary>
        J1708 = 1,

        /// <summary>
        /// J1939.
        /// </summary>
        J1939 = 2,

        /// <summary>
        /// OBDII.
        /// </summary>
        OBD2 = 3,

        /// <summary>
        /// OEM.
        /// </summary>
        OEM = 4
    }
}
