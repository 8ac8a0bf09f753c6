/*
 * Wraps an IDeviceApi to register with the device service, scan for modules, and read
 * identification data such as ECU names, supported addresses and the VIN. The constructor sets
 * defaults in an XvdsModuleInformation. Register, with or without a scan mode, calls the native
 * VerifyRegistration routine. When that succeeds, it fills the module information from the
 * returned 64-bit value, then packs it with ToUInt and passes it to IDeviceApi.Register. Scan
 * replaces the cached AutoIdItems list with what the API reports, and Dispose calls Unregister.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dorvodor.Xvds.Properties;

namespace Dorvodor.Xvds
{
    public partial class AutoId : IAutoId, IDisposable
    {
        public const int GhostModule = -50;
        public const int AllMidsSupported = 0xff;

        /// <summary>
        /// Same value as AllMidsSupported, 0xff (255).
        /// </summary>
        public const int MaxAddresses = AllMidsSupported;

        private readonly IDeviceApi xvdsApi;
        /// <summary>
        /// Passed by ref to IDeviceApi.Register; Registered reports true while it is above zero.
        /// </summary>
        private int registerCount = 0;

        /// <summary>
        /// Cleared and refilled by Scan; AutoIdItems returns this same list rather than a copy.
        /// </summary>
        private readonly List<AutoIdItem> autoIdItems;
        private AutoIdScanMode scanMode;

        public IList<AutoIdItem> AutoIdItems
        {
            get { return autoIdItems; }
        }

        private string _language;
        /// <summary>
        /// Holds the RP1210 settings and scan mode that ExternalCheckRegistration packs with ToUInt
        /// when registering.
        /// </summary>
        private XvdsModuleInformation _xvds;
        private bool _useUT8;

        public bool UseUT8RawDataFormat
        {
            get { return _useUT8; }
            set { _useUT8 = value; }
        }

        /// <summary>
        /// Forwards to _xvds; a successful registration check overwrites it with 1.
        /// </summary>
        public short Rp1210DeviceId
        {
            get { return _xvds.Rp1210DeviceId; }
            set { _xvds.Rp1210DeviceId = value; }
        }

        public string Rp1210DiscoveryString
        {
            get { return _xvds.Rp1210DiscoveryString; }
            set { _xvds.Rp1210DiscoveryString = value; }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public bool Registered
        {
            get { return registerCount > 0; }
        }

        public string Rp1210Name { get; set; }

        public AutoIdScanMode ScanMode
        {
            get { return scanMode; }
        }

        public AutoId() : this(new XvdsApi())
        {
        }

        public AutoId(IDeviceApi xvdsApi)
        {
            // Created first because the property setters below forward into it.
            _xvds = new XvdsModuleInformation();
            Rp1210DiscoveryString = string.Empty;
            Language = Resources.Xvds_Language;
            Rp1210DeviceId = 2;
            UseUT8RawDataFormat = false;
            this.xvdsApi = xvdsApi;
            autoIdItems = new List<AutoIdItem>();
        }

        /// <summary>
        /// Flags every returned item as OEM-specific, then copies only the first total items. For
        /// example, if three items come back with total 2, all three are flagged and the list holds
        /// two. When total is 0, the list is empty.
        /// </summary>
        public IList<AutoIdItem> GetAdditionalAutoIdItems(short moduleId)
        {
            AutoIdItem[] items;

            var err = (short)0;
            List<AutoIdItem> autoItemsRet = new List<AutoIdItem>();
            var total = xvdsApi.GetAutoIdItems(moduleId, out items, ref err);
            for (int autoItemsRetCnt = 0; autoItemsRetCnt < items.Length; autoItemsRetCnt++)
            {
                items[autoItemsRetCnt].IsOemSpecific = true;
            }

            if (total != 0)
            {
                for (int i = 0; i < total; i++)
                {
                    autoItemsRet.Add(items[i]);
                }
            }
            return autoItemsRet;
        }

        /// <summary>
        /// The 32-character buffer and its capacity go to the helper; the bool argument is false
        /// here and true in GetShortEcuName.
        /// </summary>
        public string GetLongEcuName(Protocol protocol, int ecuId)
        {
            var longEcu = new StringBuilder(32);
            StringArrayHealper.SafeLongEcuNameStringBuilderCommonInvoke(xvdsApi, (short)protocol, ecuId, false, longEcu, longEcu.Capacity);
            return longEcu.ToString();
        }

        public string GetShortEcuName(Protocol protocol, int ecuId)
        {
            var shortEcu = new StringBuilder(32);
            StringArrayHealper.SafeShortEcuNameStringBuilderCommonInvoke(xvdsApi, (short)protocol, ecuId, true, shortEcu, shortEcu.Capacity);
            return shortEcu.ToString();
        }

        /// <summary>
        /// total goes in as the buffer size of 8 and comes back as the count filled. A non-zero API
        /// result yields an empty array; otherwise the first total entries are copied.
        /// </summary>
        public short[] GetSupportedAddresses(short moduleId, Protocol protocol)
        {
            short total;
            var list = new List<short>();
            var tmpArray = new short[8];

            total = (short)tmpArray.Length;
            if (xvdsApi.GetSupportedAddresses(moduleId, protocol, tmpArray, ref total) != 0)
            {
                return list.ToArray();
            }

            for (var index = 0; index < total; index++)
            {
                list.Add(tmpArray[index]);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Success means the API returned 1. The parameter is passed straight to the API; the
        /// scanMode field is not changed.
        /// </summary>
        public bool Scan(AutoIdScanMode scanMode)
        {
            bool scanned = this.xvdsApi.Scan(_xvds.ScanDevType, (uint)scanMode) == 1;
            // Cleared even when the scan fails, so a failed scan leaves the list empty.
            autoIdItems.Clear();
            // Count is read regardless of the result, but the loop guard skips fetching items when
            // scanned is false.
            this.xvdsApi.WI_GetAutoIDListCount(out short count);
            for (short index = 0; scanned && index < count; index++)
            {
                this.xvdsApi.WI_GetAutoIDListItemInfo(index, out AutoIdItem item);
                autoIdItems.Add(item);
            }

            return scanned;
        }

        [System.Runtime.InteropServices.DllImport("Dorvodor.RegistrationClient.dll", EntryPoint = "VerifyRegistration", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern bool VerifyRegistration_Lib(ref ulong p0);

        private void ExternalCheckRegistration()
        {
            ulong dotNetLibDecodeUserNumberValue = 0UL;

            bool verifyResult = VerifyRegistration_Lib(ref dotNetLibDecodeUserNumberValue);
            if (verifyResult)
            {
                // Uses the mode stored by Register(AutoIdScanMode), or the default if only
                // Register() was called.
                _xvds.ScanMode = (short)ScanMode;
                _xvds.Rp1210DeviceId = 1;
                _xvds.Rp1210DiscoveryString = Rp1210Name;
                // Runs before the Register call below, so the decoded values are what ToUInt
                // sends.
                _AddExternalAutoItems(dotNetLibDecodeUserNumberValue, ref _xvds);
            }

            // Reached whether or not verification succeeded; any result other than Success throws
            // XvdsException.
            var err = xvdsApi.Register(ref registerCount, 1, Language, Rp1210Name, _xvds.ToUInt());
            if (err != XvdsResult.Success)
            {
                throw XvdsException.FromXvdsResultCode(err, Resources.ExceptionMessage_Error_StartingXVDS);
            }
        }

        private void _AddExternalAutoItems(ulong dotNetLibDecodeUserNumberValue, ref XvdsModuleInformation _xvds)
        {
            // Loads the low 32 bits through FromUInt, then takes six-bit fields at shifts 10, 11,
            // 13 and 12. For example, a value of 0x400 gives AdditionalModule3 = 1 and the other
            // three 0.
            _xvds.FromUInt((uint)(dotNetLibDecodeUserNumberValue & 0xFFFFFFFFUL));

            _xvds.AdditionalModule3 = (byte)((dotNetLibDecodeUserNumberValue >> 10) & 0x3f);

            _xvds.AdditionalModule4 = (byte)((dotNetLibDecodeUserNumberValue >> 11) & 0x3f);

            _xvds.AdditionalModule5 = (byte)((dotNetLibDecodeUserNumberValue >> 13) & 0x3f);
            _xvds.AdditionalModule6 = (byte)((dotNetLibDecodeUserNumberValue >> 12) & 0x3f);
        }

        /// <summary>
        /// Unregisters before suppressing finalization.
        /// </summary>
        public void Dispose()
        {
            Unregister();
            GC.SuppressFinalize(this);
        }

        public void Register()
        {
            ExternalCheckRegistration();
        }

        public void Register(AutoIdScanMode mode)
        {
            // Stored in both the field and _xvds before verification, so the mode is included in
            // registration.
            scanMode = mode;
            _xvds.ScanMode = (short)scanMode;
            ExternalCheckRegistration();
        }

        public void Unregister()
        {
            TryUnregister();
        }

        /// <summary>
        /// isValid stays false unless the API sets it; the buffer holds 17 characters.
        /// </summary>
        public string GetVin(out bool isValid)
        {
            StringBuilder result = null;
            isValid = false;

            result = new StringBuilder(17);

            xvdsApi.GetVin(result, (short)result.Capacity, ref isValid);

            return result.ToString();
        }
    }
}
