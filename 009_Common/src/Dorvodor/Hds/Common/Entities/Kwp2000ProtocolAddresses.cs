namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Address Types for Kwp2000 protocol
    /// </summary>
    public enum Kwp2000ProtocolAddresses
    {
        /// <summary>The engine controller</summary>
        Engine1 = 0x13,

        /// <summary>The ABS Brake controller</summary>
        ABS = 0x28,

        /// <summary>The VCS controller</summary>
        VCS = 0x54,

        /// <summary>The Mimamori controller</summary>
        Mimamori = 0x80
    }
}
