/*
 * Models one diagnostic module that a client registers with a vehicle-diagnostics API, and mirrors
 * that registration across a tree of child modules. The module is built either from an
 * auto-identification item, recursively for each child item, or from an already open playback
 * module. Register obtains a handle and records the module in the client's module table by that
 * handle, and every later API call passes that handle. Datapoint subscriptions, fault-code group
 * subscriptions and cached fault codes are kept in locked lists that Unregister clears.
 * UpdateModuleInformation must run before GetCategories or SubscribeFaultCodeGroups return
 * anything, because both loop up to the vehicle count it stores.
 */
namespace Dorvodor.Xvds
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    public class XvdsModule : IXvdsModule
    {
        /// <summary>
        /// Handle value of a module that is not registered; Registered is true only for handles
        /// above it, and Unregister resets the handle to zero.
        /// </summary>
        public const int InvalidHandle = 0;

        #region Private fields

#pragma warning disable IDE1006 // Naming rule violation: These words must not contain leading underscores
        /// <summary>
        /// Source of the registration details (adapter, ECU name, protocol, variant and so on) read
        /// by Register, and part of GetHashCode, so module identity depends on it.
        /// </summary>
        private readonly AutoIdItem _autoIdItem;
        private ConnectionStatus _connectionStatus = ConnectionStatus.VehicleDisconnected;
        /// <summary>
        /// Event group identifiers, rebuilt by UpdateModuleInformation from a semicolon-separated
        /// reply; only non-negative numbers are kept.
        /// </summary>
        private readonly List<int> _eventGroups = new List<int>();
        private readonly List<int> _extendedFaultInfoGroups = new List<int>();
        /// <summary>
        /// Fault-code groups subscribed through the API, each holding the cookie needed to
        /// unsubscribe it later; guarded by locking the list itself.
        /// </summary>
        private readonly List<FaultCodeGroup> _faultCodeGroups = new List<FaultCodeGroup>();
        /// <summary>
        /// Fault codes cached for this module. ClearFaultCodes and Unregister lock this list while
        /// removing entries.
        /// </summary>
        private readonly List<IXvdsFaultCode> _faultCodes = new List<IXvdsFaultCode>();
        /// <summary>
        /// Datapoints currently subscribed through the API. Subscribe and unsubscribe keep it free
        /// of duplicates and lock it while changing it.
        /// </summary>
        private readonly List<IXvdsDatapoint> _subscribedDatapoints = new List<IXvdsDatapoint>();
        private readonly Protocol _protocol = Protocol.None;
        /// <summary>
        /// Exposed as ModuleId and sent as the module identifier when registering; it is also
        /// shifted into GetHashCode.
        /// </summary>
        private readonly int _applicationLocation;
        /// <summary>
        /// Zero until Register succeeds or the playback constructor copies the playback handle;
        /// every API call on this module passes it.
        /// </summary>
        private int _handle;
        /// <summary>
        /// Exposed as EcuId; for playback modules it is parsed from the connection information
        /// reply.
        /// </summary>
        private readonly int _moduleLocation;
        private readonly string _language;
        private readonly IXvdsClient _xvdsClient;
        private UnitType _unitType = UnitType.Invalid;
        private bool _canClearAllFaults;
        private bool _needsGuiSupport;
        private bool _runningIoCommand;
        private string _applicationName;
        private string _name;
        private string _rp1210Name;
        private int _registrationResult;
        private IXvdsCategory _selectedCategory;
        private string _shortName;
        private FaultClearingSupport _faultClearingSupport;
        /// <summary>
        /// Number of vehicles reported by the API; stays zero until UpdateModuleInformation runs,
        /// so the loops over vehicles do nothing before then.
        /// </summary>
        private int _vehicleCount;
#pragma warning restore IDE1006 // Naming rule violation: These words must not contain leading underscores

        #endregion

        #region Events

        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;

        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;

        public event DatapointReceivedEventHandler DatapointReceived;

        public event FaultCodeReceivedEventHandler FaultCodeReceived;

        public event FaultInformationReceivedEventHandler FaultInformationReceived;

        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;

        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;

        public event UnitTypeChangedEventHandler UnitTypeChanged;

        #endregion

        #region Properties

        public AutoIdItem AutoIdItem => _autoIdItem;

        public string ApplicationName => _applicationName;

        public bool CanClearAllFaults => _canClearAllFaults;

        public ConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            internal set => _connectionStatus = value;
        }

        public int EcuId => _moduleLocation;

        public IList<int> EventGroups => _eventGroups;

        public IList<int> ExtendedFaultInfoGroups => _extendedFaultInfoGroups;

        public IList<IXvdsModule> Children { get; private set; }

        public FaultClearingSupport FaultClearingSupport => _faultClearingSupport;

        /// <summary>
        /// Returns the live cached list, not a copy. The lock is held only while the reference is
        /// returned, so a caller that iterates must lock the returned list itself to stay in step
        /// with ClearFaultCodes and Unregister.
        /// </summary>
        public IList<IXvdsFaultCode> FaultCodes
        {
            get
            {
                lock (_faultCodes)
                {
                    return _faultCodes;
                }
            }
        }

        public string Language => _language;

        public int Handle => _handle;

        public bool Initialized { get; private set; }

        public int ModuleId => _applicationLocation;

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public bool NeedsGuiSupport => _needsGuiSupport;

        public Protocol Protocol => _protocol;

        public bool Registered => _handle > InvalidHandle;

        public int RegistrationResult => _registrationResult;

        /// <summary>
        /// Setting the name also copies it to every child, and each child passes it on to its own
        /// children, so the whole subtree shares one RP1210 name.
        /// </summary>
        public string Rp1210Name
        {
            get => _rp1210Name;

            set
            {
                _rp1210Name = value;
                foreach (IXvdsModule module in Children)
                {
                    module.Rp1210Name = value;
                }
            }
        }

        public bool RunningIOCommand => _runningIoCommand;

        public IXvdsCategory SelectedCategory => _selectedCategory;

        public string ShortName
        {
            get => _shortName;
            set => _shortName = value;
        }

        public IList<IXvdsDatapoint> SubscribedDatapoints => _subscribedDatapoints;

        /// <summary>
        /// The datapoints whose updates the client keeps: the subscribed ones.
        /// </summary>
        internal IList<IXvdsDatapoint> Datapoints => _subscribedDatapoints;

        /// <summary>
        /// Setting the unit type rejects undefined enum values with an exception, and does nothing
        /// when the value is unchanged. Otherwise it asks the API to apply the value to this handle
        /// and keeps the old value if the API returns nonzero. On success it notifies the client
        /// first, then this module's own subscribers, and then sets each child in turn. Each child
        /// makes its own API call with its own handle, so one child can fail while the others
        /// change.
        /// </summary>
        public UnitType UnitType
        {
            get => _unitType;

            set
            {
                if (!Enum.IsDefined(typeof(UnitType), value))
                {
                    throw new ArgumentOutOfRangeException(Messages.XvdsModule_UnitTypeOutOfRange);
                }

                if (value == _unitType)
                {
                    return;
                }

                if (_xvdsClient.Api.SetUnitType(_handle, value) != 0)
                {
                    return;
                }

                _unitType = value;
                UnitTypeChangedEventArgs args = new UnitTypeChangedEventArgs(this, _unitType);
                ((XvdsClient)_xvdsClient).OnUnitTypeChanged(args);
                OnUnitTypeChanged(args);
                foreach (IXvdsModule module in Children)
                {
                    module.UnitType = value;
                }
            }
        }

        public int VehicleCount => _vehicleCount;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a module and, recursively, one child module for each child auto-identification
        /// item, so the object tree matches the item tree. The module stays unregistered (handle
        /// zero) until Register is called.
        /// </summary>
        internal XvdsModule(
            IXvdsClient client,
            AutoIdItem autoIdItem)
        {
            Children = new List<IXvdsModule>();

            _language = client.Language;
            _applicationLocation = autoIdItem.Id;
            _name = autoIdItem.LongName;
            _shortName = autoIdItem.ShortName;
            _moduleLocation = autoIdItem.EcuId;
            _xvdsClient = client;
            _applicationName = autoIdItem.ApplicationName;
            _autoIdItem = autoIdItem;
            _protocol = autoIdItem.ProtocolType;

            foreach (AutoIdItem child in autoIdItem.Children)
            {
                Children.Add(new XvdsModule(client, child));
            }
        }

        /// <summary>
        /// Builds a module around a playback module that is already open, so it takes the playback
        /// handle at once instead of registering. The handle must be set before the connection
        /// information command, because that command is sent with it. The reply is read as
        /// "ecu;protocol": for "17;X" the module location becomes 17 and the protocol is whatever
        /// the client derives from "X". A first part that is not a number leaves the location at
        /// zero, and a reply with no second part leaves the protocol at None.
        /// </summary>
        internal XvdsModule(
            IXvdsClient client,
            XvdsPlaybackModule playbackModule)
        {
            Children = new List<IXvdsModule>();
            _xvdsClient = client;
            // The synthetic item is marked as playback and selected. It carries no registration
            // details, and Register reads those from it.
            _autoIdItem = new AutoIdItem
            {
                IsPlayback = true,
                IsSelected = true
            };
            _handle = playbackModule.Handle;
            _applicationLocation = playbackModule.ModuleId;

            StringBuilder additionalInformation = new StringBuilder(XvdsConstants.XVDS_SMALL_BUFFER_SIZE);
            _ = RunVehicleAppCommand(VehicleAppCommand.GetConnectionInfo, additionalInformation);
            if (additionalInformation != null)
            {
                string[] additionalInfoParts = additionalInformation.ToString().Split(';');
                if (additionalInfoParts != null)
                {
                    if (additionalInfoParts.Length != 0)
                    {
                        try
                        {
                            _moduleLocation = int.Parse(additionalInfoParts[0]);
                        }
                        catch (FormatException)
                        {
                        }
                    }

                    if (additionalInfoParts.Length > 1)
                    {
                        _protocol = XvdsClient.GetProtocolFromString(additionalInfoParts[1]);
                    }
                }
            }

            // A short-lived auto-identification session is registered only to look up the long and
            // short ECU names for the parsed protocol and location, and it is unregistered and
            // disposed at once.
            using (AutoId autoId = new AutoId())
            {
                autoId.Language = _xvdsClient.Language;
                autoId.Register();
                _name = autoId.GetLongEcuName(_protocol, _moduleLocation);
                _shortName = autoId.GetShortEcuName(_protocol, _moduleLocation);
                autoId.Unregister();
            }

            _language = _xvdsClient.Language;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asks the API to clear all faults for this handle; a nonzero result returns false and
        /// leaves the cache as it was. On success the cache drops entries whose module item has
        /// identifier zero, and entries whose module item has this module's identifier and
        /// protocol. Entries of other modules stay.
        /// </summary>
        public bool ClearFaultCodes()
        {
            if (_xvdsClient.Api.ClearFaultCodes(_handle, string.Empty, true) != 0)
            {
                return false;
            }

            lock (_faultCodes)
            {
                // The loop runs backwards so that RemoveAt does not shift entries that have not
                // been checked yet.
                for (int i = _faultCodes.Count - 1; i >= 0; i -= 1)
                {
                    IXvdsFaultCode faultCode = _faultCodes[i];

                    if (faultCode.Module.AutoIdItem.Id == 0)
                    {
                        _faultCodes.RemoveAt(i);
                        continue;
                    }

                    if (faultCode.Module.AutoIdItem.Id == ModuleId &&
                        faultCode.Module.AutoIdItem.ProtocolType == AutoIdItem.ProtocolType)
                    {
                        _faultCodes.RemoveAt(i);
                    }
                }
            }

            return true;
        }

        public IXvdsCategory CreateCategory(
            string name,
            string symbolicName,
            short vehicleIndex,
            short categoryIndex,
            int categoryId,
            XvdsCategoryType categoryType)
        {
            return new XvdsCategory(
                this,
                _xvdsClient.Api,
                name,
                symbolicName,
                vehicleIndex,
                categoryIndex,
                categoryId,
                categoryType);
        }

        public IXvdsDatapoint CreateDatapoint(uint id)
        {
            return new XvdsDatapoint(this, _xvdsClient.Api, id);
        }

        /// <summary>
        /// Equality rests only on GetHashCode, so two distinct modules whose hashes collide compare
        /// equal, and a change to the hash formula changes equality too.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as XvdsModule);
        }

        public bool Equals(XvdsModule module)
        {
            return module != null && module.GetHashCode() == GetHashCode();
        }

        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType)
        {
            return GetCategories(categoryType, true);
        }

        /// <summary>
        /// Walks every vehicle index up to VehicleCount and every category index the API reports
        /// for it. A category is kept only if its type matches, it is visible or visibleOnly is
        /// false, and its long description can be read. The conditions short-circuit in that order,
        /// so the later API calls run only for matching categories. A vehicle whose count call
        /// fails is skipped, and each result carries its vehicle and category index with category
        /// id -1.
        /// </summary>
        public IList<IXvdsCategory> GetCategories(
            XvdsCategoryType categoryType,
            bool visibleOnly)
        {
            if (!Enum.IsDefined(typeof(XvdsCategoryType), categoryType))
            {
                throw new ArgumentOutOfRangeException(Messages.XvdsModule_InvalidCategoryType);
            }

            List<IXvdsCategory> categories = new List<IXvdsCategory>();

            // Description buffer and symbolic name are reused for every category; the description
            // is copied out with ToString before the next call can overwrite it.
            StringBuilder description = new StringBuilder(256);
            short catCount = 0;
            XvdsCategoryType currCategoryType = default;
            bool catVisible = false;
            string symbolicName = null;
            for (short vIdx = 0; vIdx < VehicleCount; vIdx++)
            {
                if (_xvdsClient.Api.GetCategoryCount(_handle, vIdx, ref catCount) == 0)
                {
                    for (short cIdx = 0; cIdx < catCount; cIdx++)
                    {
                        if (_xvdsClient.Api.GetCategoryInformation(_handle, vIdx, cIdx, ref currCategoryType) == 0 &&
                            currCategoryType == categoryType &&
                            _xvdsClient.Api.GetCategoryVisibility(_handle, vIdx, cIdx, ref catVisible) == 0 &&
                            (catVisible || !visibleOnly) &&
                            _xvdsClient.Api.GetCategoryDescription(_handle, vIdx, cIdx, DescriptionType.Long, description, (short)description.Capacity, ref symbolicName, 256) == 0)
                        {
                            IXvdsCategory category = new XvdsCategory(this, _xvdsClient.Api, description.ToString(), symbolicName, vIdx, cIdx, -1, currCategoryType);
                            categories.Add(category);
                        }
                    }
                }
            }

            return categories;
        }

        /// <summary>
        /// Looks a category up by id on vehicle index 0. The id is cast to short, so ids above
        /// 32767 wrap around. On success the category gets category index -1 and keeps the id; on
        /// failure null is returned.
        /// </summary>
        public IXvdsCategory GetCategoryById(int categoryId)
        {
            string symbolicName = null;
            StringBuilder name = new StringBuilder(256);
            XvdsCategoryType catType = XvdsCategoryType.None;
            bool success = _xvdsClient.Api.GetCategoryById(_handle, 0, (short)categoryId, ref catType, DescriptionType.Long, name, (short)name.Capacity, ref symbolicName, 256) == 0;
            return success ? new XvdsCategory(this, _xvdsClient.Api, name.ToString(), symbolicName, 0, -1, categoryId, catType) : null;
        }

        /// <summary>
        /// Shifts bind tighter than XOR, so this is (appLocation &lt;&lt; 19) ^ (moduleLocation
        /// &lt;&lt; 31) ^ itemHash. A shift by 31 keeps only the lowest bit of the module location,
        /// in the sign bit: location 1 gives int.MinValue, while 2 overflows to 0. An application
        /// location of 3 contributes 3 &lt;&lt; 19 = 1572864. A null item contributes 1.
        /// </summary>
        public override int GetHashCode()
        {
            int autoIdHash = _autoIdItem != null ? _autoIdItem.GetHashCode() : 1;
            return _applicationLocation << 19 ^ _moduleLocation << 31 ^ autoIdHash;
        }

        public IXvdsDatapoint GetDatapoint(Udi udi)
        {
            return GetDatapoint((int)udi);
        }

        /// <summary>
        /// Converts one UDI to a datapoint description through the API. A failed conversion, an
        /// empty result or a description of zero all give null rather than an exception.
        /// </summary>
        public IXvdsDatapoint GetDatapoint(int udi)
        {
            int[] udis = { udi };
            uint[] descriptions = new uint[udis.Length];
            uint descriptionCount = (uint)descriptions.Length;
            if (_xvdsClient.Api.ConvertUdisToDescriptions(_handle, udis, (uint)udis.Length, descriptions, ref descriptionCount) != 0)
            {
                return null;
            }

            if (descriptionCount > 0 && descriptions[0] != 0)
            {
                return CreateDatapoint(descriptions[0]);
            }

            return null;
        }

        /// <summary>
        /// Casts each UDI to its integer value and hands the array to the integer overload, so the
        /// result order matches the input order.
        /// </summary>
        public IList<IXvdsDatapoint> GetDatapoints(IList<Udi> udis)
        {
            if (udis == null)
            {
                throw new ArgumentException(Messages.XvdsModule_ListInvalid);
            }

            int[] intArray = new int[udis.Count];
            for (int index = 0; index < udis.Count; index++)
            {
                intArray[index] = (int)udis[index];
            }

            return GetDatapoints(intArray);
        }

        /// <summary>
        /// The result has one entry per input UDI at the same position, and entries whose
        /// description came back as zero are null. For [10, 20] where only 20 converts, the result
        /// is [null, datapoint]. If the conversion call fails as a whole, the list is empty.
        /// </summary>
        public IList<IXvdsDatapoint> GetDatapoints(IList<int> udis)
        {
            if (udis == null)
            {
                throw new ArgumentException(Messages.XvdsModule_ListInvalid);
            }

            List<IXvdsDatapoint> datapoints = new List<IXvdsDatapoint>();

            int[] udisArray = udis.ToArray();
            uint[] descriptions = new uint[udis.Count];
            uint descriptionCount = (uint)descriptions.Length;
            if (_xvdsClient.Api.ConvertUdisToDescriptions(_handle, udisArray, (uint)udis.Count, descriptions, ref descriptionCount) != 0)
            {
                return datapoints;
            }

            for (int index = 0; index < descriptions.Length; index++)
            {
                uint descr = descriptions[index];

                IXvdsDatapoint datapoint = null;
                if (descr != 0)
                {
                    datapoint = CreateDatapoint(descr);
                }

                datapoints.Add(datapoint);
            }

            return datapoints;
        }

        /// <summary>
        /// The API status is ignored; the method returns whatever count the API wrote, or zero if
        /// it wrote nothing.
        /// </summary>
        public int GetFaultCodeCount()
        {
            short result = 0;
            _ = _xvdsClient.Api.GetFaultCodesCount(_handle, ref result);
            return result;
        }

        public bool Register()
        {
            return Register(0, null);
        }

        public bool Register(short rp1210DeviceId, string rp1210DiscoveryString)
        {
            return Register(rp1210DeviceId, rp1210DiscoveryString, 0);
        }

        /// <summary>
        /// Registers this module and then its children, using the given RP1210 device and product.
        /// A reply meaning an edit is required is retried as a registration edit keyed by the
        /// module location in invariant-culture digits. Any other nonzero result returns false and
        /// leaves the handle untouched.
        /// </summary>
        public bool Register(short rp1210DeviceId, string rp1210DiscoveryString, int productId)
        {
            int handle = 0;
            bool childRegistrationFailed = false;

            XvdsModuleInformation mi = new XvdsModuleInformation
            {
                AdapterType = AutoIdItem.AdapterType,
                EcuName = AutoIdItem.EcuName,
                EcuId = AutoIdItem.EcuId,
                ModuleId = _applicationLocation,
                Protocol = (short)AutoIdItem.ProtocolType,
                ModuleVariant = AutoIdItem.ModuleVariant,
                Rp1210DeviceId = rp1210DeviceId,
                Rp1210DiscoveryString = rp1210DiscoveryString,
                ModuleAddress = AutoIdItem.ModuleAddress,
                AdditionalConfiguration = AutoIdItem.AdditionalConfiguration,
                AdapterAuxBoard = AutoIdItem.AdapterAuxBoard,
                ProductId = productId
            };

            // The module information is sent in the string form produced by its ToString.
            _registrationResult = _xvdsClient.Api.RegistrationAdd(ref handle, _applicationLocation, _language, ShortName, mi.ToString());

            if (_registrationResult == XvdsConstants.XVDS_S_EDIT_REQUIRED)
            {
                _registrationResult = _xvdsClient.Api.RegistrationEdit(ref handle, _applicationLocation, _language, _moduleLocation.ToString(CultureInfo.InvariantCulture), ShortName);
            }

            if (_registrationResult != 0)
            {
                return false;
            }

            // The module is added to the client's table under its new handle, so the client can
            // find this module by handle when it raises module events.
            _handle = handle;
            XvdsClient client = (XvdsClient)_xvdsClient;
            lock (client.moduleTable)
            {
                client.moduleTable.Add(_handle, this);
            }

            _connectionStatus = ConnectionStatus.VehicleConnected;
            client.OnConnectionStatusReceived(new ConnectionStatusReceivedEventArgs(this, _connectionStatus));

            // Child failures matter only for children marked as required; the first such failure
            // stops the loop. Optional children that fail are left unregistered without any effect
            // on the result.
            foreach (IXvdsModule module in Children)
            {
                if (!module.Register(rp1210DeviceId, rp1210DiscoveryString, productId) &&
                    module.AutoIdItem.IsRequired)
                {
                    childRegistrationFailed = true;
                    break;
                }
            }

            // When a required child fails, every child that did register is unregistered again.
            // This module itself stays registered, yet false is returned.
            if (childRegistrationFailed)
            {
                foreach (IXvdsModule module in Children)
                {
                    if (module.Registered)
                    {
                        module.Unregister();
                    }
                }
            }

            return !childRegistrationFailed;
        }

        /// <summary>
        /// Subscriptions are dropped before the module is unregistered, because they need the still
        /// valid handle. If the API refuses to unregister, false is returned with subscriptions
        /// already gone but the handle, caches and table entry kept. On success the caches are
        /// cleared, the table entry and handle are removed, and a disconnect is announced once.
        /// Children are then unregistered whatever their results, and the method returns true
        /// because the handle is now zero.
        /// </summary>
        public bool Unregister()
        {
            _selectedCategory = null;

            UnsubscribeDatapoints();
            UnsubscribeFaultCodeGroups();

            if (_xvdsClient.Api.UnregisterModule(_handle) != 0)
            {
                return false;
            }

            lock (_faultCodeGroups)
            {
                _faultCodeGroups.Clear();
            }

            lock (_faultCodes)
            {
                _faultCodes.Clear();
            }

            lock (_subscribedDatapoints)
            {
                _subscribedDatapoints.Clear();
            }

            XvdsClient client = (XvdsClient)_xvdsClient;

            lock (client.moduleTable)
            {
                _ = client.moduleTable.Remove(_handle);
            }

            _handle = 0;
            _registrationResult = 0;
            _runningIoCommand = false;

            if (_connectionStatus != ConnectionStatus.VehicleDisconnected)
            {
                _connectionStatus = ConnectionStatus.VehicleDisconnected;
                ConnectionStatusReceivedEventArgs args = new ConnectionStatusReceivedEventArgs(
                    this,
                    _connectionStatus);
                client.OnConnectionStatusReceived(args);
            }

            foreach (IXvdsModule module in Children)
            {
                module.Unregister();
            }

            return !Registered;
        }

        /// <summary>
        /// Every overload fills in the missing buffers with null and funnels into the overload that
        /// takes the raw size by reference and an integer result.
        /// </summary>
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, null, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref bool ioResult)
        {
            return RunVehicleAppCommand(command, null, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref int ioResult)
        {
            return RunVehicleAppCommand(command, null, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, ioParam, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, byte[] ioParamRaw)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, null, ioParamRaw, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref bool ioResult)
        {
            return RunVehicleAppCommand(command, ioParam, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref int ioResult)
        {
            return RunVehicleAppCommand(command, ioParam, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(
            VehicleAppCommand command,
            StringBuilder ioParam,
            byte[] ioParamRaw,
            ref bool ioResult)
        {
            short ioParamRawSize = (ioParamRaw != null) ? (short)ioParamRaw.Length : (short)0;
            return RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioParamRawSize, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(
            VehicleAppCommand command,
            StringBuilder ioParam,
            byte[] ioParamRaw,
            ref int ioResult)
        {
            short ioParamRawSize = (ioParamRaw != null) ? (short)ioParamRaw.Length : (short)0;
            return RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioParamRawSize, ref ioResult);
        }

        /// <summary>
        /// Runs the integer form and turns the integer result into a bool, with any nonzero value
        /// becoming true.
        /// </summary>
        public XvdsResult RunVehicleAppCommand(
            VehicleAppCommand command,
            StringBuilder ioParam,
            byte[] ioParamRaw,
            ref short ioParamRawSize,
            ref bool ioResult)
        {
            int value = 0;
            XvdsResult result = RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioParamRawSize, ref value);
            ioResult = Convert.ToBoolean(value);

            return result;
        }

        /// <summary>
        /// Sends the command with the text buffer size taken from the StringBuilder capacity and
        /// the raw size taken from the array length. The caller's ioParamRawSize is overwritten
        /// before the call, for example to 16 for a 16-byte array or 0 for null, and then holds
        /// whatever size the API writes back. Both sizes are cast to short, so lengths above 32767
        /// wrap. RunningIOCommand reads true only while the API call is in progress.
        /// </summary>
        public XvdsResult RunVehicleAppCommand(
            VehicleAppCommand command,
            StringBuilder ioParam,
            byte[] ioParamRaw,
            ref short ioParamRawSize,
            ref int ioResult)
        {
            _runningIoCommand = true;
            short ioParamSize = (ioParam != null) ? (short)ioParam.Capacity : (short)0;
            ioParamRawSize = (ioParamRaw != null) ? (short)ioParamRaw.Length : (short)0;
            short result = _xvdsClient.Api.RunVehicleAppCommand(
                _handle,
                command,
                ioParam,
                ref ioParamSize,
                ioParamRaw,
                ref ioParamRawSize,
                ref ioResult);
            _runningIoCommand = false;
            return (XvdsResult)result;
        }

        /// <summary>
        /// The category must belong to this module, checked by reference against this instance; it
        /// is selected by its symbolic name, and the stored selection changes only when the API
        /// returns zero.
        /// </summary>
        public bool SelectCategory(IXvdsCategory category)
        {
            if (category == null)
            {
                throw new ArgumentNullException();
            }

            if ((XvdsModule)category.Module != this)
            {
                throw new XvdsException();
            }

            short result = _xvdsClient.Api.SelectCategory(_handle, category.SymbolicName);
            if (result == 0)
            {
                _selectedCategory = category;
            }

            return result == 0;
        }

        /// <summary>
        /// A module opened from a recording counts as connected, like a registered one.
        /// </summary>
        internal void OnBeforeOpenModule(IXvdsPlaybackSession session)
        {
            _connectionStatus = ConnectionStatus.VehicleConnected;
        }

        /// <summary>
        /// This is the only place that marks the module as initialized.
        /// </summary>
        internal void OnPlaybackModuleOpening()
        {
            Initialized = true;
        }

        /// <summary>
        /// After a playback module opens, the capabilities, groups, application name and vehicle
        /// count are read, so that category and fault-group lookups have a vehicle count to
        /// iterate.
        /// </summary>
        internal void OnAfterOpenModule()
        {
            UpdateModuleInformation();
        }

        /// <summary>
        /// Records the active category without calling the API, unlike SelectCategory.
        /// </summary>
        internal void UpdateActiveCategory(IXvdsCategory category)
        {
            _selectedCategory = category;
        }

        public bool SendMessageResponse(short selection, string data)
        {
            if (_xvdsClient.Api.SendMessageResponse(_handle, selection, data) != 0)
            {
                return false;
            }

            return true;
        }

        public bool SetAbortFlag(bool abort)
        {
            if (_xvdsClient.Api.SetAbortFlag(_handle, abort) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The command clears the running flag when it returns, so the flag is set again
        /// afterwards; RunningIOCommand then reports true until the next command or Unregister
        /// resets it.
        /// </summary>
        public void StartVehicleApplicationQueryThread()
        {
            _ = RunVehicleAppCommand(VehicleAppCommand.RegistrationIsComplete);
            _runningIoCommand = true;
        }

        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints)
        {
            return SubscribeDatapoints(datapoints, false);
        }

        /// <summary>
        /// Every datapoint is checked against this module before any API call, so a mismatch throws
        /// without subscribing anything. Datapoints that are already subscribed are skipped: for
        /// [A, B] with A already subscribed, only B's id is sent. The API is asked to notify on
        /// changed values. The list is updated only after the API succeeds, and the containment
        /// test is repeated under the lock because the first pass ran unlocked.
        /// </summary>
        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints, bool notifyCurrentValue)
        {
            if (datapoints == null)
            {
                throw new ArgumentException(Messages.XvdsModule_DatapointListInvalid);
            }

            if (datapoints.Count == 0)
            {
                return true;
            }

            List<uint> descriptions = new List<uint>();
            List<IXvdsDatapoint> datapointsCopy = new List<IXvdsDatapoint>();
            foreach (IXvdsDatapoint currentDatapoint in datapoints)
            {
                if ((XvdsModule)currentDatapoint.Module != this)
                {
                    throw new XvdsException(Messages.XvdsModule_DatapointModuleMismatch);
                }

                if (!_subscribedDatapoints.Contains(currentDatapoint))
                {
                    descriptions.Add(currentDatapoint.Id);
                    datapointsCopy.Add(currentDatapoint);
                }
            }

            if (descriptions.Count == 0)
            {
                return true;
            }

            if (_xvdsClient.Api.DatapointSubscribe(_handle, descriptions.ToArray(), (short)descriptions.Count, NotificationType.ChangedValue, false, notifyCurrentValue) != 0)
            {
                return false;
            }

            lock (_subscribedDatapoints)
            {
                foreach (IXvdsDatapoint datapointCopy in datapointsCopy)
                {
                    if (!_subscribedDatapoints.Contains(datapointCopy))
                    {
                        _subscribedDatapoints.Add(datapointCopy);
                    }
                }
            }

            return true;
        }

        public bool UnsubscribeDatapoints()
        {
            return UnsubscribeDatapoints(SubscribedDatapoints);
        }

        /// <summary>
        /// The whole pass, including the API call, runs under the list's lock, so the subscribed
        /// list cannot change between selecting ids and removing them. Datapoints that are not
        /// subscribed are ignored. When called with SubscribedDatapoints itself, the removal loop
        /// walks the separate copy, so the list being shrunk is never the one being enumerated. If
        /// the API fails, nothing is removed.
        /// </summary>
        public bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints)
        {
            if (datapoints == null)
            {
                throw new ArgumentException(Messages.XvdsModule_DatapointListInvalid);
            }

            if (datapoints.Count == 0)
            {
                return true;
            }

            List<uint> descriptions = new List<uint>();
            List<IXvdsDatapoint> datapointsCopy = new List<IXvdsDatapoint>();
            lock (_subscribedDatapoints)
            {
                foreach (IXvdsDatapoint datapoint in datapoints)
                {
                    if ((XvdsModule)datapoint.Module != this)
                    {
                        throw new XvdsException(Messages.XvdsModule_DatapointModuleMismatch);
                    }

                    if (_subscribedDatapoints.Contains(datapoint))
                    {
                        descriptions.Add(datapoint.Id);
                        datapointsCopy.Add(datapoint);
                    }
                }

                if (descriptions.Count == 0)
                {
                    return true;
                }

                if (_xvdsClient.Api.DatapointUnsubscribe(_handle, descriptions.ToArray(), (short)descriptions.Count) != 0)
                {
                    return false;
                }

                foreach (IXvdsDatapoint datapoint in datapointsCopy)
                {
                    _ = _subscribedDatapoints.Remove(datapoint);
                }
            }

            return true;
        }

        /// <summary>
        /// For each vehicle, group and entry, the entry's UDI is read and subscribed, and the
        /// returned index is stored as the group's cookie. All API results are ignored. Duplicates
        /// are skipped using FaultCodeGroup's own equality, and the whole walk holds the group
        /// list's lock.
        /// </summary>
        public void SubscribeFaultCodeGroups()
        {
            StringBuilder description = new StringBuilder(256);
            short groupCount = 0;
            short groupLength = 0;
            uint faultCodeUdi = 0;
            string symbolicName = null;
            int faultGroupIndex = 0;

            lock (_faultCodeGroups)
            {
                for (short vIdx = 0; vIdx < VehicleCount; vIdx++)
                {
                    _ = _xvdsClient.Api.GetFaultCodeGroupCount(_handle, vIdx, ref groupCount);
                    for (short gIdx = 0; gIdx < groupCount; gIdx++)
                    {
                        _ = _xvdsClient.Api.GetFaultCodeGroupLength(_handle, vIdx, gIdx, ref groupLength);
                        for (short fIdx = 0; fIdx < groupLength; fIdx++)
                        {
                            _ = _xvdsClient.Api.GetFaultCodeGroup(
                                _handle,
                                vIdx,
                                gIdx,
                                fIdx,
                                DescriptionType.Long,
                                ref faultCodeUdi,
                                description,
                                (short)description.Capacity,
                                ref symbolicName,
                                256);
                            _ = _xvdsClient.Api.SubscribeFaultCodeGroup(
                                _handle,
                                faultCodeUdi,
                                NotificationType.ChangedValue,
                                false,
                                ref faultGroupIndex);
                            FaultCodeGroup groupToRegister = new FaultCodeGroup(faultCodeUdi, faultGroupIndex);

                            if (!_faultCodeGroups.Contains(groupToRegister))
                            {
                                _faultCodeGroups.Add(groupToRegister);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs backwards so RemoveAt keeps the remaining indices valid; groups the API fails to
        /// unsubscribe stay in the list and are retried on the next call.
        /// </summary>
        public void UnsubscribeFaultCodeGroups()
        {
            lock (_faultCodeGroups)
            {
                for (int i = _faultCodeGroups.Count - 1; i >= 0; i--)
                {
                    FaultCodeGroup faultCodeGroup = _faultCodeGroups[i];
                    if (_xvdsClient.Api.UnsubscribeFaultCodeGroup(faultCodeGroup.Cookie) == 0)
                    {
                        _faultCodeGroups.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Numbers are formatted with the current culture; with handle 5, ModuleId 3 and EcuId 17
        /// the text reads "L: Handle: 5, App Location: 3, Module Location: 17", where L is the
        /// language.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: Handle: {1}, App Location: {2}, Module Location: {3}", Language, Handle, ModuleId, EcuId);
        }

        /// <summary>
        /// Refreshes cached capabilities from the vehicle application through a series of commands,
        /// then recurses into every child. The fault-clearing flags are used when the command
        /// succeeds with a positive value; otherwise the older all-faults query decides, and
        /// _faultClearingSupport keeps its previous value.
        /// </summary>
        public void UpdateModuleInformation()
        {
            bool success = false;
            int capabilities = -1;
            StringBuilder applicationName = new StringBuilder(256);
            StringBuilder buffer = new StringBuilder(XvdsConstants.XVDS_SMALL_BUFFER_SIZE);

            if (RunVehicleAppCommand(VehicleAppCommand.GetFaultClearingCapabilities, ref capabilities) == XvdsResult.Success && capabilities > 0)
            {
                _faultClearingSupport = (FaultClearingSupport)capabilities;
                // Clearing all faults is allowed only when every bit of the AllBatch flag value is
                // set in the reported capabilities.
                _canClearAllFaults = (_faultClearingSupport & FaultClearingSupport.AllBatch) == FaultClearingSupport.AllBatch;
            }
            else
            {
                _ = RunVehicleAppCommand(VehicleAppCommand.CanClearAllFaults, ref success);
                _canClearAllFaults = success;
            }

            // The reply is split on semicolons, and empty or non-numeric parts are skipped:
            // "3;;7;x" yields [3, 7].
            _extendedFaultInfoGroups.Clear();
            _ = RunVehicleAppCommand(VehicleAppCommand.GetExtendedInfoGroups, buffer, null, ref success);
            if (buffer != null)
            {
                string[] keys = buffer.ToString().Split(';');
                if (keys != null && keys.Length > 0)
                {
                    foreach (string key in keys)
                    {
                        if (!string.IsNullOrEmpty(key) && int.TryParse(key, out int resourceId))
                        {
                            _extendedFaultInfoGroups.Add(resourceId);
                        }
                    }
                }
            }

            // A fresh buffer keeps the previous reply's text from being read as event groups. Here
            // negative numbers are also dropped, so "2;-1;5" yields [2, 5].
            buffer = new StringBuilder(XvdsConstants.XVDS_SMALL_BUFFER_SIZE);
            _eventGroups.Clear();
            _ = RunVehicleAppCommand(VehicleAppCommand.GetEventGroups, buffer, null, ref success);
            if (buffer != null)
            {
                string[] keys = buffer.ToString().Split(';');
                if (keys != null && keys.Length > 0)
                {
                    foreach (string key in keys)
                    {
                        if (!string.IsNullOrEmpty(key) && int.TryParse(key, out int resourceId) && resourceId >= 0)
                        {
                            _eventGroups.Add(resourceId);
                        }
                    }
                }
            }

            // The flag is reset because the earlier commands may have left it true, which would
            // make a failed GUI query report support.
            success = false;
            _ = RunVehicleAppCommand(VehicleAppCommand.DoesAppNeedGuiSupport, ref success);
            _needsGuiSupport = success;

            _ = _xvdsClient.Api.GetApplicationDescription(_handle, applicationName, (short)applicationName.Capacity, DescriptionType.Short);
            _applicationName = applicationName.ToString();

            // The stored vehicle count bounds the loops in GetCategories and
            // SubscribeFaultCodeGroups.
            short vehicleCount = 0;
            _ = _xvdsClient.Api.GetVehicleCount(_handle, ref vehicleCount);
            _vehicleCount = vehicleCount;

            foreach (IXvdsModule mod in Children)
            {
                mod.UpdateModuleInformation();
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation. Each of these raise methods is internal, so
        /// module events reach subscribers only when code inside the assembly calls it.
        /// </summary>
        internal virtual void RaiseConnectionStatusReceived(ConnectionStatusReceivedEventArgs e)
        {
            ConnectionStatusReceivedEventHandler handler = ConnectionStatusReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        internal virtual void RaiseDataInputMessageReceived(DataInputMessageReceivedEventArgs e)
        {
            DataInputMessageReceivedEventHandler handler = DataInputMessageReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        internal virtual void RaiseDatapointReceived(DatapointReceivedEventArgs e)
        {
            DatapointReceivedEventHandler handler = DatapointReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        internal virtual void RaiseFaultCodeReceived(FaultCodeReceivedEventArgs e)
        {
            FaultCodeReceivedEventHandler handler = FaultCodeReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        internal virtual void RaiseFaultInformationReceived(FaultInformationReceivedEventArgs e)
        {
            FaultInformationReceivedEventHandler handler = FaultInformationReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        internal virtual void RaiseGaugeMessageReceived(GaugeMessageReceivedEventArgs e)
        {
            GaugeMessageReceivedEventHandler handler = GaugeMessageReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        internal virtual void RaiseGeneralMessageReceived(GeneralMessageReceivedEventArgs e)
        {
            GeneralMessageReceivedEventHandler handler = GeneralMessageReceived;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        /// <summary>
        /// Raises UnitTypeChanged only for this module's subscribers; the UnitType setter calls it
        /// after the client's own notification.
        /// </summary>
        private void OnUnitTypeChanged(UnitTypeChangedEventArgs e)
        {
            UnitTypeChangedEventHandler handler = UnitTypeChanged;
            if (handler == null)
            {
                return;
            }

            handler(this, e);
        }

        #endregion

        #region Operators and Equality
        /// <summary>
        /// Both null, or the same instance, compare equal; otherwise the result is decided only by
        /// comparing hash codes, the same as Equals.
        /// </summary>
        public static bool operator ==(XvdsModule module1, XvdsModule module2)
        {
            if (ReferenceEquals(module1, module2))
            {
                return true;
            }

            if (module1 is null || module2 is null)
            {
                return false;
            }

            return (module1).GetHashCode() == (module2).GetHashCode();
        }

        public static bool operator !=(XvdsModule module1, XvdsModule module2)
        {
            return !(module1 == module2);
        }
        #endregion

        /// <summary>
        /// A new descriptor is built from EcuId and ModuleId on every read.
        /// </summary>
        public ModuleDescriptor ModuleDescriptor => new ModuleDescriptor(EcuId, ModuleId);

        /// <summary>
        /// Both fault views are new filtered copies built from the live list without taking its
        /// lock.
        /// </summary>
        public IList<IXvdsFaultCode> Faults => FaultCodes.Where(f => f.IsActive).ToList();

        public IList<IXvdsFaultCode> InactiveFaults => FaultCodes.Where(f => !f.IsActive).ToList();

        /// <summary>
        /// Unlike the internal Datapoints property, which returns the subscribed list, this gathers
        /// the datapoints of visible data list, programmable and test categories on every read.
        /// Each read makes fresh API queries and returns nothing before the vehicle count is known.
        /// </summary>
        IList<IXvdsDatapoint> IXvdsModule.Datapoints => new[] { XvdsCategoryType.DataList, XvdsCategoryType.Programmable, XvdsCategoryType.Tests }.SelectMany(t => GetCategories(t)).SelectMany(c => c.Datapoints).ToList();
    }
}
