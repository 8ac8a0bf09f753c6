/*
 * Turns a native device API into an event-driven client. The constructor attaches handlers to a
 * callbacks object, passes the transport and language to the API, and registers the first
 * callbacks and the power subscription. Native callbacks land in the private handlers, which
 * forward to the public Callback methods. Those methods find the module by its handle in
 * moduleTable, build event arguments, and raise the client event and then the module's event.
 * moduleTable is shared state, locked by Modules and the bulk operations; each module's fault-code
 * and datapoint lists are locked on the list itself. Also provides protocol/string mapping,
 * dictionary access, fault queries and teardown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Dispose(true) unregisters the modules and drops subscriptions, then clears the native
    /// callbacks; the public Dispose always takes that path.
    /// </summary>
    public class XvdsClient : IXvdsClient, IDisposable
    {
        /// <summary>
        /// SplitXvdsMessage splits incoming message text on this character (code 167). It is public
        /// so callers can build or parse the same format.
        /// </summary>
        public const char MessageSeparator = (char)167;

        /// <summary>
        /// Starts with the constructor's default value. Each power notification replaces it with a
        /// new PowerState object rather than changing fields, so a reader gets either the old state
        /// or the new one whole.
        /// </summary>
        private PowerState powerState;
        /// <summary>
        /// One status for the whole client, overwritten by every connection-status callback
        /// whichever module sent it; each module also keeps its own status.
        /// </summary>
        private ConnectionStatus connectionStatus;
        /// <summary>
        /// Registration handle filled in by SubscribeToPowerNotifications. -1 means not subscribed.
        /// Any value of 0 or more makes SubscribePowerNotifications return at once and lets
        /// UnsubscribePowerNotifications act.
        /// </summary>
        private short activePowerCallbackRegHandle = -1;
        private string language;

        /// <summary>
        /// Modules keyed by their native handle. Every module callback looks up its handle here,
        /// and any event whose handle is missing is dropped. Modules, the bulk operations and
        /// Dispose all lock this dictionary instance.
        /// </summary>
        internal Dictionary<int, IXvdsModule> moduleTable;

        /// <summary>
        /// Chains to the main constructor with a new DorvodorXvdsApi, a new XvdsCallbacks, a null
        /// transport and "eng" as the language. The status assignment repeats what the chained
        /// constructor already did.
        /// </summary>
        public XvdsClient()
            : this(new DorvodorXvdsApi(), new XvdsCallbacks(), null, "eng")
        {
            this.connectionStatus = (ConnectionStatus)1;
        }

        /// <summary>
        /// Only xvdsApi is checked for null; a null callbacks object is replaced by a default.
        /// transport and language go to SetVdsCallbacks as given.
        /// </summary>
        public XvdsClient(IDeviceApi xvdsApi, IXvdsCallbacks xvdsCallbacks, string transport, string language)
        {
            if (xvdsApi == null)
            { 
                throw new ArgumentNullException("xvdsApi"); 
            }

            this.Api = xvdsApi;
            // When no callbacks object is passed, a default one is created. Either way, its
            // events get this client's handlers below so native events are routed into this client.
            this.callbacks = xvdsCallbacks ?? new XvdsCallbacks();

            this.callbacks.ConnectionStatusCallbackReceived += new ConnectionStatusCallbackEventHandler(this.connectionStatusCallback);
            this.callbacks.DataInputMessageCallbackReceived += new DataInputMessageCallbackEventHandler(this.dataInputMessageCallback);
            this.callbacks.DatapointCallbackReceived += new DatapointCallbackEventHandler(this.datapointCallback);
            this.callbacks.FaultCodeCallbackReceived += new FaultCodeCallbackEventHandler(this.faultCodeCallback);
            this.callbacks.FaultInformationCallbackReceived += new FaultInformationCallbackEventHandler(this.faultInformationCallback);
            this.callbacks.GaugeMessageCallbackReceived += new GaugeMessageCallbackEventHandler(this.gaugeMessageCallback);
            this.callbacks.GeneralMessageCallbackReceived += new GeneralMessageCallbackEventHandler(this.generalMessageCallback);
            this.callbacks.GenericDataInputMessageCallbackReceived += new GenericDataInputMessageCallbackEventHandler(this.genericDataInputMessageCallback);
            this.callbacks.GenericMessageCallbackReceived += new GenericMessageCallbackEventHandler(this.genericMessageCallback);
            this.callbacks.PowerNotificationCallbackReceived += new PowerNotificationCalllbackEventHandler(this.powerNotificationCallback);
            // Stored before initializeCallbacks, which reads this field rather than the parameter.
            this.language = language;

            // Created before the setup calls below, which register callbacks whose handlers read
            // this table.
            this.moduleTable = new Dictionary<int, IXvdsModule>();

            // Placeholder power state that stays until the first power notification replaces it.
            this.powerState = new PowerState((PowerSource)0, (BatteryStatus)6, 0);

            // SetVdsCallbacks runs first and throws XvdsException on a nonzero result.
            // Construction then stops before any callback or power registration. The
            // post-registration callbacks are not registered here; SetPostRegistrationCallbacks
            // must be called separately for connection, datapoint, fault and message events.
            this.initializeCallbacks(transport, this.language);
            this.isRecordingEmulating();
            this.SetPreRegistrationCallbacks();
            this.SubscribePowerNotifications();

            // Reached only if every setup call above returned without throwing.
            this.connectionStatus = (ConnectionStatus)1;
        }

        /// <summary>
        /// Each client-level event below fires for every module, before the matching event on the
        /// module itself.
        /// </summary>
        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;

        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;

        public event DatapointReceivedEventHandler DatapointReceived;

        public event FaultCodeReceivedEventHandler FaultCodeReceived;

        public event FaultInformationReceivedEventHandler FaultInformationReceived;

        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;

        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;

        public event GenericDataInputMessageReceivedEventHandler GenericDataInputMessageReceived;

        public event GenericMessageReceivedEventHandler GenericMessageReceived;

        public event PowerNotificationReceivedEventHandler PowerNotificationReceived;

        public event UnitTypeChangedEventHandler UnitTypeChanged;

        /// <summary>
        /// Every native call goes through this API; it is set only in the constructor.
        /// </summary>
        public IDeviceApi Api { get; private set; }

        /// <summary>
        /// Holds the delegates handed to the native API and the events this client subscribed to in
        /// the constructor.
        /// </summary>
        private IXvdsCallbacks callbacks { get; set; }

        /// <summary>
        /// The setter only changes the stored string. The API received the language once, in the
        /// constructor, and this class does not pass it again.
        /// </summary>
        public string Language
        {
            get
            {
                return this.language;
            }
            set
            {
                this.language = value;
            }
        }

        /// <summary>
        /// Returns the shared singleton, so a change made through one client also changes logging
        /// for every other user of LogSettings.Instance.
        /// </summary>
        public LogSettings LogSettings
        {
            get
            {
                return LogSettings.Instance;
            }
        }

        /// <summary>
        /// Returns a new list sorted by Handle, copied while holding the table lock. Later
        /// additions or removals in the table do not show in the returned list, and editing the
        /// list does not touch the table.
        /// </summary>
        public IList<IXvdsModule> Modules
        {
            get
            {
                IList<IXvdsModule> modules = null;
                lock (this.moduleTable)
                {
                    modules = this.moduleTable.Values.OrderBy(item => item.Handle).ToList();
                }

                return modules;
            }
        }

        public PowerState PowerState
        {
            get { return this.powerState; }
        }

        public ConnectionStatus ConnectionStatus
        {
            get { return this.connectionStatus; }
        }

        /// <summary>
        /// Builds an XvdsModule bound to this client and the given item; nothing in this method
        /// adds it to moduleTable.
        /// </summary>
        public IXvdsModule CreateModule(AutoIdItem autoIdItem)
        {
            return new XvdsModule(this, autoIdItem);
        }

        public IXvdsPlaybackSession CreatePlaybackSession()
        {
            return new XvdsPlaybackSession(this);
        }

        /// <summary>
        /// The recording session receives only the API, while the playback session above receives
        /// the whole client.
        /// </summary>
        public IXvdsRecordingSession CreateRecordingSession()
        {
            return new XvdsRecordingSession(this.Api);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses a 256-character buffer whose size goes to the API by reference. A nonzero result
        /// becomes an XvdsException; otherwise the method returns whatever the API wrote into the
        /// builder.
        /// </summary>
        public string GetDictionaryValue(string key)
        {
            short bufferSize = 256;
            StringBuilder returnValue = new StringBuilder(bufferSize);

            short result = this.Api.GetDictionaryValue(key, returnValue, ref bufferSize);

            if (result != 0)
            {
                throw XvdsException.exceptionForResult(result);
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// Compares with ordinal, case-sensitive equality against the API's connect-protocol
        /// constants in a fixed order, so the first matching constant wins. Null or any unmatched
        /// string gives Protocol.None. J1850VPW is reached through the VPWBUS constant.
        /// </summary>
        public static Protocol GetProtocolFromString(string protocol)
        {
            if (protocol == null)
            {
                return Protocol.None;
            }

            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_J1708_STR) { return Protocol.J1708; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_OBDII_STR) { return Protocol.OBDII; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_J1939_STR) { return Protocol.J1939; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_160BAUD_STR) { return Protocol._160BAUD; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_J1850PWM_STR) { return Protocol.J1850PWM; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_VPWBUS_STR) { return Protocol.J1850VPW; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_CAN500_STR) { return Protocol.CAN500; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_ALDL9600_STR) { return Protocol.ALDL9600; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_ISO9141_STR) { return Protocol.ISO9141; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_ISO15765_STR) { return Protocol.ISO15765; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_FT_ISO15765_STR) { return Protocol.FT_ISO15765; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_SW_ISO15765_STR) { return Protocol.SW_ISO15765; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_ALDL8192_STR) { return Protocol.ALDL8192; }
            if (protocol == DorvodorXvdsApi.CONNECT_PROTO_KWP2000_STR) { return Protocol.KWP2000; }

            return Protocol.None;
        }

        /// <summary>
        /// Reverse of GetProtocolFromString. None gives null, each listed value gives its API
        /// constant, and any other enum value, including an undefined number, falls through to the
        /// enum's ToString text.
        /// </summary>
        public static string GetStringFromProtocol(Protocol protocol)
        {
            switch (protocol)
            {
                case Protocol.None:
                    return null;

                case Protocol.J1708:
                    return DorvodorXvdsApi.CONNECT_PROTO_J1708_STR;

                case Protocol.OBDII:
                    return DorvodorXvdsApi.CONNECT_PROTO_OBDII_STR;

                case Protocol.J1939:
                    return DorvodorXvdsApi.CONNECT_PROTO_J1939_STR;

                case Protocol._160BAUD:
                    return DorvodorXvdsApi.CONNECT_PROTO_160BAUD_STR;

                case Protocol.J1850PWM:
                    return DorvodorXvdsApi.CONNECT_PROTO_J1850PWM_STR;

                case Protocol.J1850VPW:
                    return DorvodorXvdsApi.CONNECT_PROTO_VPWBUS_STR;

                case Protocol.CAN500:
                    return DorvodorXvdsApi.CONNECT_PROTO_CAN500_STR;

                case Protocol.ALDL9600:
                    return DorvodorXvdsApi.CONNECT_PROTO_ALDL9600_STR;

                case Protocol.ISO9141:
                    return DorvodorXvdsApi.CONNECT_PROTO_ISO9141_STR;

                case Protocol.ISO15765:
                    return DorvodorXvdsApi.CONNECT_PROTO_ISO15765_STR;

                case Protocol.FT_ISO15765:
                    return DorvodorXvdsApi.CONNECT_PROTO_FT_ISO15765_STR;

                case Protocol.SW_ISO15765:
                    return DorvodorXvdsApi.CONNECT_PROTO_SW_ISO15765_STR;

                case Protocol.ALDL8192:
                    return DorvodorXvdsApi.CONNECT_PROTO_ALDL8192_STR;

                case Protocol.KWP2000:
                    return DorvodorXvdsApi.CONNECT_PROTO_KWP2000_STR;

                default:
                    break;
            }

            return protocol.ToString();
        }

        /// <summary>
        /// A null value is sent as an empty string; the key is passed on unchanged. Any nonzero API
        /// result becomes an XvdsException.
        /// </summary>
        public void SetDictionaryValue(string key, string value)
        {
            if (null == value)
            {
                value = string.Empty;
            }

            short returnReason = this.Api.SetDictionaryValue(key, value);

            if (returnReason != 0)
            {
                throw XvdsException.exceptionForResult(returnReason);
            }
        }

        /// <summary>
        /// Only registered modules are started. The table lock is held for the whole loop, so module
        /// calls that touch the table from another thread wait until it ends.
        /// </summary>
        public void StartVehicleApplicationQueryThreads()
        {
            lock (this.moduleTable)
            {
                foreach (KeyValuePair<int, IXvdsModule> module in this.moduleTable)
                {
                    if (module.Value.Registered)
                    {
                        module.Value.StartVehicleApplicationQueryThread();
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty input gives an empty array rather than one empty entry. Otherwise
        /// String.Split keeps empty entries: "a", two separators, then "b" yields three entries
        /// with an empty middle one, and a trailing separator adds an empty last entry.
        /// </summary>
        public static string[] SplitXvdsMessage(string message)
        {
            List<string> messageList = new List<string>();

            if (!string.IsNullOrEmpty(message))
            {
                messageList.AddRange(message.Split(new char[] { MessageSeparator }));
            }

            return messageList.ToArray();
        }

        /// <summary>
        /// Like the query start, this acts only on registered modules while holding the table lock.
        /// </summary>
        public void SubscribeFaultCodeGroups()
        {
            lock (this.moduleTable)
            {
                foreach (KeyValuePair<int, IXvdsModule> module in this.moduleTable)
                {
                    if (module.Value.Registered)
                    {
                        module.Value.SubscribeFaultCodeGroups();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SubscribeFaultCodeGroups: it acts only on registered modules and holds the table
        /// lock for the whole loop.
        /// </summary>
        public void UnsubscribeFaultCodeGroups()
        {
            lock (this.moduleTable)
            {
                foreach (KeyValuePair<int, IXvdsModule> module in this.moduleTable)
                {
                    if (module.Value.Registered)
                    {
                        module.Value.UnsubscribeFaultCodeGroups();
                    }
                }
            }
        }

        /// <summary>
        /// Created on first need by GetConnectedVehicleProtocol and reused after that. Its delegate
        /// re-reads ConnectedModules on every use, so it follows later connection changes.
        /// </summary>
        private XvdsVehicleProtocol vehicleProtocol;
        /// <summary>
        /// Volatile so that the thread-pool task's write is seen by callers polling
        /// IsProtocolQueryBusy on other threads.
        /// </summary>
        private volatile bool protocolQueryBusy;
        /// <summary>
        /// One manager per client, created with the client and exposed read-only; no other member
        /// of this class uses it.
        /// </summary>
        private readonly FaultSuggestionManager faultSuggestionManager = new FaultSuggestionManager();

        public FaultSuggestionManager FaultSuggestionManager => this.faultSuggestionManager;

        public bool IsProtocolQueryBusy => this.protocolQueryBusy;

        /// <summary>
        /// Filters the Modules snapshot to VehicleConnected modules. Each read takes the table lock
        /// and builds a new list.
        /// </summary>
        private IList<IXvdsModule> ConnectedModules => this.Modules.Where(m => m.ConnectionStatus == ConnectionStatus.VehicleConnected).ToList();

        /// <summary>
        /// A copy of the module's fault codes, taken under the list's lock.
        /// </summary>
        public static IList<IXvdsFaultCode> CopyFaultCodes(IXvdsModule module)
        {
            // The FaultCodes list itself is the lock object, the same one
            // CallbackFaultCodeReceived locks while looking up and adding codes.
            var faultCodes = module.FaultCodes;
            lock (faultCodes)
            {
                return faultCodes.ToList();
            }
        }

        public IXvdsVehicleProtocol GetConnectedVehicleProtocol()
        {
            // Returns null while no module is connected. The cached protocol object is kept, so a
            // later call after a reconnect returns the same instance.
            if (this.ConnectedModules.Count == 0)
            {
                return null;
            }

            return this.vehicleProtocol ?? (this.vehicleProtocol = new XvdsVehicleProtocol(() => this.ConnectedModules));
        }

        /// <summary>
        /// The busy flag is set on the calling thread, so IsProtocolQueryBusy is already true when
        /// this returns. The finally block clears it even when SubscribeFaultCodeGroups throws, and
        /// that exception surfaces through the returned Task.
        /// </summary>
        public System.Threading.Tasks.Task QueryProtocolAsync()
        {
            this.protocolQueryBusy = true;
            return System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    this.SubscribeFaultCodeGroups();
                }
                finally
                {
                    this.protocolQueryBusy = false;
                }
            });
        }

        /// <summary>
        /// Joins a separate copy of each connected module's fault list, so the result stays fixed
        /// while callbacks keep changing the module lists.
        /// </summary>
        public IList<IXvdsFaultCode> GetActiveVehicleFaults() => this.ConnectedModules.SelectMany(CopyFaultCodes).ToList();

        /// <summary>
        /// Only connected modules with CanClearAllFaults are cleared. The &amp;= operator does not
        /// short-circuit, so every such module is tried even after one fails. The result is true
        /// when all succeed or when no module qualifies: two modules returning true and false give
        /// false.
        /// </summary>
        public bool ClearActiveVehicleFaults()
        {
            var cleared = true;
            foreach (var module in this.ConnectedModules.Where(m => m.CanClearAllFaults))
            {
                cleared &= module.ClearFaultCodes();
            }

            return cleared;
        }

        /// <summary>
        /// Takes the first connected module with that ShortName, then the first fault with that
        /// FaultId in a copy of its list. Returns false if either is missing; otherwise returns
        /// what Clear reports.
        /// </summary>
        public bool ClearVehicleFaults(string moduleShortName, long faultId)
        {
            var module = this.ConnectedModules.FirstOrDefault(m => m.ShortName == moduleShortName);
            var faultCode = module == null ? null : CopyFaultCodes(module).FirstOrDefault(f => f.FaultId == faultId);
            return faultCode != null && faultCode.Clear();
        }

        /// <summary>
        /// A null protocol or no module with that ShortName gives null. Otherwise returns the Table
        /// of the module's first fault code, or null when the module has no fault codes.
        /// </summary>
        public IXvdsDataSource GetVehicleFaultCodeTable(IXvdsVehicleProtocol protocol, string moduleShortName)
        {
            var module = protocol?.Modules.FirstOrDefault(m => m.ShortName == moduleShortName);
            return module == null ? null : CopyFaultCodes(module).Select(f => f.Table).FirstOrDefault();
        }

        public void ClearCallbacks()
        {
            this.Api.ClearCallbacks();
        }

        /// <summary>
        /// Registers the data-input, generic data-input and generic message callbacks, but only the
        /// ones set on the callbacks object. The constructor calls this before the power
        /// subscription.
        /// </summary>
        public void SetPreRegistrationCallbacks()
        {
            if (null != this.callbacks.DataInputMessageCallback)
            {
                short result = this.Api.RegisterDataInputMessageCallback(this.callbacks.DataInputMessageCallback);
            }

            if (null != this.callbacks.GenericDataInputMessageCallback)
            {
                this.Api.SetGenericDataInputCallback(this.callbacks.GenericDataInputMessageCallback);
            }

            if (null != this.callbacks.GenericMessageCallback)
            {
                this.Api.SetGenericMessageCallback(this.callbacks.GenericMessageCallback);
            }
        }

        /// <summary>
        /// Registers the connection-status, datapoint, fault-code, fault-information, gauge and
        /// general-message callbacks, skipping any that are null. Nothing in this class calls it,
        /// so these events reach the client only after a caller does.
        /// </summary>
        public void SetPostRegistrationCallbacks()
        {
            if (null != this.callbacks.ConnectionStatusCallback)
            {
                short result = this.Api.RegisterConnectionStatusCallback(this.callbacks.ConnectionStatusCallback);
            }

            if (null != this.callbacks.DatapointCallback)
            {
                short result = this.Api.RegisterDatapointCallback(this.callbacks.DatapointCallback);
            }

            if (null != this.callbacks.FaultCodeCallback)
            {
                this.Api.RegisterFaultCodeCallback(this.callbacks.FaultCodeCallback);
            }

            if (null != this.callbacks.FaultInformationCallback)
            {
                this.Api.RegisterFaultInformationCallback(this.callbacks.FaultInformationCallback);
            }

            if (null != this.callbacks.GaugeMessageCallback)
            {
                this.Api.RegisterGaugeMessageCallback(this.callbacks.GaugeMessageCallback);
            }

            if (null != this.callbacks.GeneralMessageCallback)
            {
                this.Api.RegisterGeneralMessageCallback(this.callbacks.GeneralMessageCallback);
            }
        }

        /// <summary>
        /// Returns at once when a handle of 0 or more is already held, so repeated calls do not
        /// subscribe twice. The API writes the new handle through the ref argument. With no power
        /// callback set, nothing happens and the handle stays -1.
        /// </summary>
        public void SubscribePowerNotifications()
        {
            int noPowerCallbacksRegistered = 0;

            if (this.activePowerCallbackRegHandle >= noPowerCallbacksRegistered)
            {
                return;
            }

            if (null != this.callbacks.PowerNotificationCallback)
            {
                IntPtr intPtr = IntPtr.Zero;
                this.Api.SubscribeToPowerNotifications(ref this.activePowerCallbackRegHandle, this.callbacks.PowerNotificationCallback, ref intPtr);
            }
        }

        /// <summary>
        /// The handle goes back to -1 only when the API returns 0. On failure it is kept, so a
        /// later call retries the unsubscribe and SubscribePowerNotifications keeps skipping.
        /// </summary>
        public void UnsubscribePowerNotifications()
        {
            if (this.activePowerCallbackRegHandle < 0)
            {
                return;
            }

            if (this.Api.UnsubscribeToPowerNotifications(this.activePowerCallbackRegHandle) == 0)
            {
                this.activePowerCallbackRegHandle = -1;
            }
        }

        /// <summary>
        /// Passes the transport and language to SetVdsCallbacks; any nonzero result is turned into
        /// an XvdsException, which stops the constructor.
        /// </summary>
        private void initializeCallbacks(string transport, string language)
        {
            int result = this.Api.SetVdsCallbacks(transport, language);
            if (0 != result)
            {
                throw XvdsException.exceptionForResult(result);
            }
        }

        /// <summary>
        /// Calls the API once during construction; nothing is stored from the call.
        /// </summary>
        private void isRecordingEmulating()
        {
            this.Api.IsRecordingEmulating();
        }

        /// <summary>
        /// Each On method raises its event with this client as sender and does nothing when there
        /// are no handlers. The two internal ones can also be called from elsewhere in the
        /// assembly.
        /// </summary>
        internal void OnConnectionStatusReceived(ConnectionStatusReceivedEventArgs e)
        {
            if (null != this.ConnectionStatusReceived)
            {
                this.ConnectionStatusReceived(this, e);
            }
        }

        private void onDataInputMessageReceived(DataInputMessageReceivedEventArgs e)
        {
            if (null != this.DataInputMessageReceived)
            {
                this.DataInputMessageReceived(this, e);
            }
        }

        private void onDatapointReceived(DatapointReceivedEventArgs e)
        {
            if (this.DatapointReceived != null)
            {
                this.DatapointReceived(this, e);
            }
        }

        private void onFaultCodeReceived(FaultCodeReceivedEventArgs e)
        {
            if (this.FaultCodeReceived != null)
            {
                this.FaultCodeReceived(this, e);
            }
        }

        private void onFaultInformationReceived(FaultInformationReceivedEventArgs e)
        {
            if (null != this.FaultInformationReceived)
            {
                this.FaultInformationReceived(this, e);
            }
        }

        private void onGaugeMessageReceived(GaugeMessageReceivedEventArgs e)
        {
            if (this.GaugeMessageReceived != null)
            {
                this.GaugeMessageReceived(this, e);
            }
        }

        private void onGeneralMessageReceived(GeneralMessageReceivedEventArgs e)
        {
            if (this.GeneralMessageReceived != null)
            {
                this.GeneralMessageReceived(this, e);
            }
        }

        private void onGenericDataInputMessageReceived(GenericDataInputMessageReceivedEventArgs e)
        {
            if (this.GenericDataInputMessageReceived != null)
            {
                this.GenericDataInputMessageReceived(this, e);
            }
        }

        private void onGenericMessageReceived(GenericMessageReceivedEventArgs e)
        {
            if (this.GenericMessageReceived != null)
            {
                this.GenericMessageReceived(this, e);
            }
        }

        private void onPowerNotificationReceived(PowerNotificationReceivedEventArgs e)
        {
            if (this.PowerNotificationReceived != null)
            {
                this.PowerNotificationReceived(this, e);
            }
        }

        internal void OnUnitTypeChanged(UnitTypeChangedEventArgs e)
        {
            if (null != this.UnitTypeChanged)
            {
                this.UnitTypeChanged(this, e);
            }
        }

        /// <summary>
        /// The client-wide status is set before CallbackConnectionStatusReceived checks the code
        /// and looks up the module, so it changes even for a handle missing from moduleTable.
        /// </summary>
        private void connectionStatusCallback(int moduleHandle, short statusCode)
        {
            this.connectionStatus = (ConnectionStatus)statusCode;
            this.CallbackConnectionStatusReceived(moduleHandle, statusCode);
        }

        /// <summary>
        /// The native entry points here and below each pass their arguments unchanged to the public
        /// Callback method for the same event, which callers can also invoke directly.
        /// </summary>
        private void dataInputMessageCallback(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason)
        {
            this.CallbackDataInputMessageReceived(moduleHandle, title, message, type, max, min, data, reason);
        }

        private void datapointCallback(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData)
        {
            this.CallbackDatapointReceived(moduleHandle, vdsid, timestamp, reasonCode, rawData, englishData, metricData, alternateData);
        }

        private void faultCodeCallback(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key)
        {
            this.CallbackFaultCodeReceived(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
        }

        private void faultInformationCallback(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            this.CallbackFaultInformationReceived(moduleHandle, headerText, faultText, freezeFrameAvailable, freezeFrameCategoryID, freezeFrameCategoryName);
        }

        private void gaugeMessageCallback(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
        {
            this.CallbackGaugeMessageReceived(moduleHandle, title, message, rangeHigh, rangeLow, value, units, reason);
        }

        private void generalMessageCallback(int moduleHandle, string title, string message, short number, string choices, int reason)
        {
            this.CallbackGeneralMessageReceived(moduleHandle, title, message, number, choices, reason);
        }

        private void genericDataInputMessageCallback(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            this.CallbackGenericDataInputMessageReceived(message, buttonReason, iconReason, ref result, responseMessagePtr, bufferSize, passwordChar);
        }

        private void genericMessageCallback(string message, int buttonReason, int iconReason, ref int result)
        {
            this.CallbackGenericMessageReceived(message, buttonReason, iconReason, ref result);
        }

        private void powerNotificationCallback(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            this.CallbackPowerNotificationReceived(param, powerSource, batteryFlag, batteryCurrentChargeValue);
        }

        /// <summary>
        /// A code not defined in ConnectionStatus raises ArgumentOutOfRangeException, and an
        /// unknown handle returns quietly. The module's status is set before either event fires, so
        /// handlers read the new value. The client event fires first, then the module's event.
        /// </summary>
        public void CallbackConnectionStatusReceived(int moduleHandle, short statusCode)
        {
            if (!Enum.IsDefined(typeof(ConnectionStatus), statusCode))
            {
                throw new ArgumentOutOfRangeException("status");
            }

            try
            {
                if (!this.moduleTable.ContainsKey(moduleHandle))
                {
                    return;
                }

                XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

                module.ConnectionStatus = (ConnectionStatus)statusCode;
                ConnectionStatusReceivedEventArgs e = new ConnectionStatusReceivedEventArgs(module, (ConnectionStatus)statusCode);
                this.OnConnectionStatusReceived(e);
                module.RaiseConnectionStatusReceived(e);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern as the other module callbacks: an unknown handle is ignored, then the
        /// client event fires, then the module event.
        /// </summary>
        public void CallbackDataInputMessageReceived(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason)
        {
            if (!this.moduleTable.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

            DataInputMessageReceivedEventArgs e = new DataInputMessageReceivedEventArgs(module, title, message, type, max, min, data, reason);
            this.onDataInputMessageReceived(e);
            module.RaiseDataInputMessageReceived(e);
        }

        /// <summary>
        /// Builds a probe datapoint from the module, the API and vdsid. Inside the list lock,
        /// IndexOf uses the type's equality to find an existing equal entry and reuses it when
        /// found. The fields are then updated outside the lock and both events fire.
        /// </summary>
        public void CallbackDatapointReceived(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData)
        {
            XvdsDatapoint datapoint = null;
            DatapointReceivedEventArgs e = null;
            IList<IXvdsDatapoint> datapoints = null;
            int index = 0;

            if (!this.moduleTable.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

            datapoint = new XvdsDatapoint(module, this.Api, vdsid);
            datapoints = module.Datapoints;

            lock (datapoints)
            {
                index = module.Datapoints.IndexOf(datapoint);
                if (index >= 0)
                {
                    datapoint = (XvdsDatapoint)module.Datapoints[index];
                }
            }

            // When no equal entry was found, the fresh datapoint is updated and reported but not
            // added to module.Datapoints.
            datapoint.EpochTime = timestamp;
            datapoint.ReasonCode = reasonCode;
            datapoint.RawData = rawData;
            datapoint.EnglishData = englishData;
            datapoint.MetricData = metricData;
            datapoint.AlternateData = alternateData;

            e = datapoint.toDatapointReceivedEventArgs();

            this.onDatapointReceived(e);
            module.RaiseDatapointReceived(e);

            // Payload logging runs after both events, only while LogDatapointPayload is on.
            if (LogSettings.Instance.LogDatapointPayload)
            {
                datapoint.LogPayload(this.Api);
            }
        }

        /// <summary>
        /// Fault codes are found or reused the same way as datapoints, but a new code is added to
        /// the module's list after its notifications, so a later callback for it finds and updates
        /// the same instance.
        /// </summary>
        public void CallbackFaultCodeReceived(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key)
        {
            int index = 0;

            if (!this.moduleTable.ContainsKey(moduleHandle))
            {
                return;
            }
            
            XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

            // The native bytes are copied into a managed array of faultLength bytes, so the fault
            // keeps its own copy; a length of 12 gives a 12-byte array.
            byte[] faultByteData = new byte[faultLength];
            Marshal.Copy(faultData, faultByteData, 0, (int)faultLength);

            XvdsFaultCode faultCode = new XvdsFaultCode(module, this.Api, groupId, faultId, key);
            IList<IXvdsFaultCode> faultCodes = module.FaultCodes;

            lock (faultCodes)
            {
                index = module.FaultCodes.IndexOf(faultCode);
                if (index >= 0)
                {
                    faultCode = (XvdsFaultCode)module.FaultCodes[index];
                }
            }

            // RawData is assigned before any notification fires, so handlers on the fault code see
            // the newly received bytes.
            faultCode.RawData = faultByteData;

            // Index -1 means the code was not yet in the module's list. Only then do the
            // "received" and, if active, "active" notifications fire.
            if (index == -1)
            {
                faultCode.onFaultCodeReceived();
                if (faultCode.IsActive)
                {
                    faultCode.onFaultCodeActive();
                }
            }

            // Every callback, for a new code or a known one, ends in either an updated
            // notification (active) or a cleared one (inactive). A new active code therefore gets
            // received, active and updated, in that order.
            if (faultCode.IsActive)
            {
                faultCode.onFaultCodeUpdated();
            }
            else
            {
                faultCode.onFaultCodeCleared();
            }

            // The description notification needs DescriptionUpdated plus at least one of
            // TitleUpdated or OccurrenceCountUpdated.
            if (faultCode.DescriptionUpdated)
            {
                if (faultCode.TitleUpdated || faultCode.OccurrenceCountUpdated)
                {
                    faultCode.onFaultCodeDescriptionUpdated();
                }
            }

            // The lock is taken again here and Contains is rechecked. An equal code that another
            // callback added between the two locks is therefore not added twice.
            faultCodes = module.FaultCodes;
            lock (faultCodes)
            {
                if (!module.FaultCodes.Contains(faultCode))
                {
                    module.FaultCodes.Add(faultCode);
                }
            }

            // The event arguments are built once the list holds the code. The client event fires,
            // then the module event, then payload logging if LogFaultCodePayload is on.
            FaultCodeReceivedEventArgs e = faultCode.toFaultCodeReceivedEventArgs();

            this.onFaultCodeReceived(e);
            module.RaiseFaultCodeReceived(e);

            if (LogSettings.Instance.LogFaultCodePayload)
            {
                faultCode.LogPayload();
            }
        }

        public void CallbackFaultInformationReceived(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            if (!this.moduleTable.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

            // Reads exactly 256 bytes from the native pointer and decodes the bytes before the
            // first zero as ASCII: 'A', 'B', 0 gives endIndex 2 and the name "AB". If the first
            // 256 bytes have no zero, endIndex is -1 and GetString throws.
            byte[] faultByteData = new byte[256];
            Marshal.Copy(freezeFrameCategoryName, faultByteData, 0, faultByteData.Length);
            int endIndex = Array.IndexOf<byte>(faultByteData, 0, 0, faultByteData.Length);
            string frameCategoryName = Encoding.ASCII.GetString(faultByteData, 0, endIndex);

            FaultInformationReceivedEventArgs e = new FaultInformationReceivedEventArgs(module, headerText, faultText, freezeFrameAvailable, freezeFrameCategoryID, frameCategoryName);
            this.onFaultInformationReceived(e);
            module.RaiseFaultInformationReceived(e);
        }

        /// <summary>
        /// Same pattern: the handle lookup, then the client event, then the module event.
        /// </summary>
        public void CallbackGaugeMessageReceived(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
        {
            if (!this.moduleTable.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

            GaugeMessageReceivedEventArgs e = new GaugeMessageReceivedEventArgs(module, title, message, rangeHigh, rangeLow, value, units, reason);

            this.onGaugeMessageReceived(e);
            module.RaiseGaugeMessageReceived(e);
        }

        /// <summary>
        /// Same pattern: the handle lookup, then the client event, then the module event.
        /// </summary>
        public void CallbackGeneralMessageReceived(int moduleHandle, string title, string message, short number, string choices, int reason)
        {
            if (!this.moduleTable.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule)this.moduleTable[moduleHandle];

            GeneralMessageReceivedEventArgs e = new GeneralMessageReceivedEventArgs(module, title, message, number, choices, reason);
            this.onGeneralMessageReceived(e);
            module.RaiseGeneralMessageReceived(e);
        }

        /// <summary>
        /// Not tied to a module, so there is no table lookup and only the client-level event fires.
        /// The buffer's current ANSI text and the incoming result seed the event arguments. The
        /// handler's Result and ResponseMessage are then written back to the native caller.
        /// </summary>
        public void CallbackGenericDataInputMessageReceived(
                            string message,
                            int buttonReason,
                            int iconReason,
                            ref int result,
                            IntPtr responseMessagePtr,
                            int bufferSize,
                            char passwordChar)
        {
            string responseMessageStr = Marshal.PtrToStringAnsi(responseMessagePtr);

            GenericDataInputMessageReceivedEventArgs e = new GenericDataInputMessageReceivedEventArgs(message, buttonReason, iconReason, result, responseMessageStr, bufferSize, passwordChar);
            this.onGenericDataInputMessageReceived(e);

            result = e.Result;
            // The response goes back as ASCII, capped at bufferSize bytes, with a terminating zero
            // where it fits, so a shorter reply ends there and none of the earlier buffer contents
            // remain. For example, a 10-byte reply with bufferSize 8 copies 8 bytes, and a 3-byte
            // reply copies 3 and a zero.
            var responseMessageBytes = Encoding.ASCII.GetBytes(e.ResponseMessage);
            // Encoding.ASCII turns each non-ASCII character into a single '?', so the byte count
            // equals the string's length.
            int maxLen = (responseMessageBytes.Length > bufferSize) ? bufferSize : responseMessageBytes.Length;
            Marshal.Copy(responseMessageBytes, 0, responseMessagePtr, maxLen);
            if (maxLen < bufferSize)
            {
                Marshal.WriteByte(responseMessagePtr, maxLen, 0);
            }
        }

        /// <summary>
        /// Only the client-level event fires; the handler's Result goes back to the native caller
        /// through the ref parameter.
        /// </summary>
        public void CallbackGenericMessageReceived(string message, int buttonReason, int iconReason, ref int result)
        {
            GenericMessageReceivedEventArgs e = new GenericMessageReceivedEventArgs(message, buttonReason, iconReason, result);
            this.onGenericMessageReceived(e);

            result = e.Result;
        }

        /// <summary>
        /// PowerState is replaced before the event fires, so handlers reading the property see the
        /// new values. The param pointer is not passed to handlers.
        /// </summary>
        public void CallbackPowerNotificationReceived(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            PowerNotificationReceivedEventArgs e = null;
            this.powerState = new PowerState(powerSource, batteryFlag, batteryCurrentChargeValue);

            e = new PowerNotificationReceivedEventArgs(powerSource, batteryFlag, batteryCurrentChargeValue);

            this.onPowerNotificationReceived(e);
        }

        /// <summary>
        /// Only registered modules are unregistered. Fault-code groups are unsubscribed after the
        /// modules are disposed. ClearCallbacks runs on both paths, including when disposing is
        /// false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this.moduleTable)
                {
                    // Iterates over a copy of the entries, so the loop keeps working even if
                    // Unregister changes the table.
                    foreach (KeyValuePair<int, IXvdsModule> kvp in this.moduleTable.ToList())
                    {
                        if (kvp.Value.Registered)
                        {
                            kvp.Value.Unregister();
                        }
                    }
                }

                // Runs after the unregister loop, so it reaches only modules whose Registered flag
                // is still true.
                this.UnsubscribeFaultCodeGroups();
                this.UnsubscribePowerNotifications();
            }

            this.ClearCallbacks();
        }

        /// <summary>
        /// Built fresh on each read: the datapoints of every Tests category of every module,
        /// flattened in the order Modules returns them.
        /// </summary>
        public IList<IXvdsDatapoint> Tests => Modules.SelectMany(m => m.GetCategories(XvdsCategoryType.Tests).SelectMany(c => c.Datapoints)).ToList();

        /// <summary>
        /// Skips modules whose FaultCodes is null, since CopyFaultCodes locks that list. Each
        /// remaining list is copied under its lock and every fault is wrapped in a new
        /// XvdsDiagnosticTroubleCode.
        /// </summary>
        public IEnumerable<XvdsDiagnosticTroubleCode> DiagnosticTroubleCodes => this.Modules.Where(m => m.FaultCodes != null).SelectMany(CopyFaultCodes).Select(f => new XvdsDiagnosticTroubleCode(f)).ToList();

        public DateTime DataLogRangeStart { get; set; }

        public DateTime DataLogRangeEnd { get; set; }

        /// <summary>
        /// Whole days between the two properties, truncated toward zero. An end 60 hours after the
        /// start gives 2.5 days, so 2; an end 36 hours before the start gives -1.
        /// </summary>
        public int DataLogRange => (int)(this.DataLogRangeEnd - this.DataLogRangeStart).TotalDays;
    }
}
