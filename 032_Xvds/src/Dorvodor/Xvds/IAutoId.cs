/*
 * Disposable auto-identification contract that groups registration, scanning and lookups of found
 * items, the VIN, ECU names and supported addresses. Registered reports registration state.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    public interface IAutoId : IDisposable
    {
        IList<AutoIdItem> AutoIdItems { get; }

        bool UseUT8RawDataFormat { get; set; }

        string Language { get; set; }

        bool Registered { get; }

        string Rp1210Name { get; set; }

        string Rp1210DiscoveryString { get; set; }

        short Rp1210DeviceId { get; set; }

        /// <summary>
        /// With no setter here, the interface changes the mode only through
        /// Register(AutoIdScanMode) or Scan(AutoIdScanMode).
        /// </summary>
        AutoIdScanMode ScanMode { get; }

        IList<AutoIdItem> GetAdditionalAutoIdItems(short moduleId);

        string GetLongEcuName(Protocol protocol, int ecuId);

        string GetShortEcuName(Protocol protocol, int ecuId);

        short[] GetSupportedAddresses(short moduleId, Protocol protocol);

        /// <summary>
        /// The VIN comes with a separate validity flag; check isValid before trusting the string.
        /// </summary>
        string GetVin(out bool isValid);

        bool Scan(AutoIdScanMode scanMode);

        void Register();

        void Register(AutoIdScanMode mode);

        void Unregister();
    }
}
