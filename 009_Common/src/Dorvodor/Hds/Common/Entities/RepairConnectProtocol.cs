namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Protocol enum for a RepairConnect fault 
    /// </summary>
    public enum RepairConnectProtocol
    {
        J1708 = 1,
        J1939 = 2,
        OBD2 = 3,
        OEM = 4
    }
}
