namespace Dorvodor.Xvds
{
    /// <summary>
    /// One adapter module's registration settings, as AutoId and XvdsModule hand them to the engine.
    /// (Written from its callers; the original XvdsModuleInformation.cs rests on hidden constants.)
    /// </summary>
    public class XvdsModuleInformation
    {
        public short AdapterType { get; set; }
        public string EcuName { get; set; }
        public int EcuId { get; set; }
        public int ModuleId { get; set; }
        public short Protocol { get; set; }
        public short ModuleVariant { get; set; }
        public short ModuleAddress { get; set; }
        public string AdditionalConfiguration { get; set; }
        public short AdapterAuxBoard { get; set; }
        public int ProductId { get; set; }
        public short ScanMode { get; set; }
        public short ScanDevType { get; set; }
        public short Rp1210DeviceId { get; set; }
        public string Rp1210DiscoveryString { get; set; }
        public byte AdditionalModule3 { get; set; }
        public byte AdditionalModule4 { get; set; }
        public byte AdditionalModule5 { get; set; }
        public byte AdditionalModule6 { get; set; }

        /// <summary>
        /// Packs scan mode, device id, scan device type and module variant, a byte each.
        /// </summary>
        public uint ToUInt()
        {
            return (uint)((byte)ScanMode | (byte)Rp1210DeviceId << 8 | (byte)ScanDevType << 16 | (byte)ModuleVariant << 24);
        }

        public void FromUInt(uint value)
        {
            ScanMode = (short)(value & 0xff);
            Rp1210DeviceId = (short)((value >> 8) & 0xff);
            ScanDevType = (short)((value >> 16) & 0xff);
            ModuleVariant = (short)(value >> 24);
        }

        /// <summary>
        /// The engine's registration text: "key=value" pairs separated by ';'.
        /// </summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "AdapterType={0};EcuName={1};EcuId={2};ModuleId={3};Protocol={4};ModuleVariant={5};ModuleAddress={6};AdditionalConfiguration={7};AdapterAuxBoard={8};ProductId={9};Rp1210DeviceId={10};Rp1210DiscoveryString={11}",
                AdapterType, EcuName, EcuId, ModuleId, Protocol, ModuleVariant, ModuleAddress, AdditionalConfiguration, AdapterAuxBoard, ProductId, Rp1210DeviceId, Rp1210DiscoveryString);
        }
    }
}
