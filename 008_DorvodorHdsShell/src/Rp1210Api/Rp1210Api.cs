namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// An installed RP1210 adapter implementation (one vendor INI file) with its devices and protocols.
    /// </summary>
    public interface IVendorInfo
    {
        /// <summary>
        /// The implementation name, as listed in RP121032.ini.
        /// </summary>
        string Implementation { get; }

        string Name { get; }

        IDeviceInfo[] Devices { get; }

        IProtocolInfo[] Protocols { get; }
    }

    /// <summary>
    /// One device of an RP1210 implementation.
    /// </summary>
    public interface IDeviceInfo
    {
        short DeviceId { get; }

        string Name { get; }

        string Description { get; }
    }

    /// <summary>
    /// One protocol of an RP1210 implementation and the devices that support it.
    /// </summary>
    public interface IProtocolInfo
    {
        string Name { get; }

        short[] DeviceIds { get; }
    }
}
