using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Services;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.VehicleHistory.Data.Entries;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dorvodor.Hds.Plugin.Tests
{
    /// <summary>A reading of the vehicle, set by the test.</summary>
    public class FakeDatapoint : IXvdsDatapoint
    {
        public FakeDatapoint(uint id) { Id = id; Udi = (int)id; LongDescription = "Datapoint " + id; }
        public string Value { get; set; } = "0";
        public string Units { get; set; } = "";
        public string EnglishValue { get; set; } = "0";
        public string LongDescription { get; set; }
        public string ShortDescription { get; set; }
        public string ReferenceUrl { get; set; }
        public int Udi { get; set; }
        public uint Id { get; }
        public string ValueWithUnit => Value + " " + Units;
        public IXvdsModule Module { get; set; }
        public List<DatapointEnum> Enumerations { get; set; } = new List<DatapointEnum>();
        public string AlternateDescription => null; public string AlternateUnits => null; public string AlternateUnitsNative => null;
        public string AlternateValue => null; public IXvdsCategory Category => null; public string EnglishUnits => Units;
        public string EnglishUnitsNative => null; public string EnglishValueMaximum => null; public string EnglishValueMinimum => null;
        public bool IsReadOnly { get; set; } public bool IsValidValue => true; public string MaximumValue => null;
        public string MetricUnits => Units; public string MetricUnitsNative => null; public string MetricValue => Value;
        public string MetricValueMaximum => null; public string MetricValueMinimum => null; public string MinimumValue => null;
        public string Name => null; public string OemTag => null; public string RawValue => Value; public int ReadAccessLevel => 0;
        public bool Subscribed => false; public uint Timestamp => 0; public NotificationType ValueType => default; public int WriteAccessLevel => 0;
        public IList<IXvdsCategory> GetContainerCategories(XvdsCategoryType categoryType) => new List<IXvdsCategory>();
        public bool Subscribe() => true; public bool Unsubscribe() => true;
        public void UpdateAttributes(DatapointAttributes attributes) { } public void UpdateAttributes(DatapointAttributes attributes, UnitType unitType) { }
        public void UpdateDescriptions() { } public void UpdateEnumerations() { }
    }

    /// <summary>The module of the vehicle: keeps its datapoints by id and records the plugin's replies.</summary>
    public class FakeModule : IXvdsModule
    {
        public ModuleDescriptor ModuleDescriptor => new ModuleDescriptor(EcuId, ModuleId); public IList<IXvdsFaultCode> Faults => null; public IList<IXvdsFaultCode> InactiveFaults => null;
        IList<IXvdsDatapoint> IXvdsModule.Datapoints => null;
        public Dictionary<uint, FakeDatapoint> Datapoints = new Dictionary<uint, FakeDatapoint>();
        public List<string> Replies = new List<string>();
        public List<short> Selections = new List<short>();
        public List<IXvdsDatapoint> Subscribed = new List<IXvdsDatapoint>();

        public FakeDatapoint this[uint id] => Datapoints.TryGetValue(id, out var dp) ? dp : Datapoints[id] = new FakeDatapoint(id) { Module = this };
        public void Receive(uint id, string value, string units = "")
        {
            this[id].Value = this[id].EnglishValue = value; this[id].Units = units;
            DatapointReceived?.Invoke(this, new DatapointReceivedEventArgs(this[id]));
        }

        public event DatapointReceivedEventHandler DatapointReceived;
        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;
        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;
        public event FaultCodeReceivedEventHandler FaultCodeReceived;
        public event FaultInformationReceivedEventHandler FaultInformationReceived;
        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;
        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;
        public UnitType UnitType { get; set; } = UnitType.English;
        public bool SendMessageResponse(short selection, string data) { Selections.Add(selection); Replies.Add(data); return true; }
        public IXvdsDatapoint CreateDatapoint(uint id) => this[id];
        public IXvdsDatapoint GetDatapoint(int udi) => Datapoints.TryGetValue((uint)udi, out var dp) ? dp : null;
        public IXvdsDatapoint GetDatapoint(Udi udi) => GetDatapoint((int)udi);
        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints, bool notifyCurrentValue) => SubscribeDatapoints(datapoints);
        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints) { Subscribed.AddRange(datapoints.Except(Subscribed)); return true; }
        public bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints) { Subscribed.RemoveAll(datapoints.Contains); return true; }
        public bool UnsubscribeDatapoints() { Subscribed.Clear(); return true; }
        public IXvdsCategory GetCategoryById(int categoryId) => null;

        public AutoIdItem AutoIdItem => null; public bool CanClearAllFaults => false; public ConnectionStatus ConnectionStatus => default;
        public int EcuId => 0; public IList<int> EventGroups => null; public IList<int> ExtendedFaultInfoGroups => null;
        public FaultClearingSupport FaultClearingSupport => default; public IList<IXvdsFaultCode> FaultCodes => null;
        public IList<IXvdsModule> Children => null; public int Handle => 0; public bool Initialized => true; public string Language => null;
        public int ModuleId => 0; public string ApplicationName => null; public string Name { get; set; } public bool NeedsGuiSupport => false;
        public Protocol Protocol => default; public bool Registered => true; public int RegistrationResult => 0; public string Rp1210Name { get; set; }
        public bool RunningIOCommand => false; public IXvdsCategory SelectedCategory => null; public string ShortName { get; set; }
        public IList<IXvdsDatapoint> SubscribedDatapoints => Subscribed; public int VehicleCount => 0;
        public bool ClearFaultCodes() => false;
        public IXvdsCategory CreateCategory(string name, string symbolicName, short vehicleIndex, short categoryIndex, int categoryId, XvdsCategoryType categoryType) => null;
        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType, bool visibleOnly) => null;
        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType) => null;
        public IList<IXvdsDatapoint> GetDatapoints(IList<Udi> udis) => null; public IList<IXvdsDatapoint> GetDatapoints(IList<int> udis) => null;
        public int GetFaultCodeCount() => 0;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref int ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref bool ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref bool ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref int ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref int ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref bool ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, byte[] ioParamRaw) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref bool ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref int ioResult) => default;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command) => default;
        public bool Register() => true; public bool Register(short rp1210DeviceId, string rp1210DiscoveryString, int productId) => true;
        public bool SelectCategory(IXvdsCategory category) => true; public bool SetAbortFlag(bool abort) => true;
        public void StartVehicleApplicationQueryThread() { } public void SubscribeFaultCodeGroups() { } public bool Unregister() => true;
        public void UnsubscribeFaultCodeGroups() { } public void UpdateModuleInformation() { }
    }

    /// <summary>What the shell sets up for the plugins: the real vehicle history storage in a temporary folder, an empty quick list, the UI dispatcher.</summary>
    public static class Shell
    {
        public static readonly VehicleHistoryStorage History;

        static Shell()
        {
            var root = Path.Combine(Path.GetTempPath(), "plugin-tests-" + Guid.NewGuid());
            var paths = new VehicleHistoryPaths { IndexFileName = "ActivityLogIndexFile.xml", SessionFiles = Path.Combine(root, "sessions"),
                VehicleReports = Path.Combine(root, "reports"), VehicleRecordings = Path.Combine(root, "recordings") };
            Directory.CreateDirectory(paths.VehicleReports);
            Directory.CreateDirectory(paths.VehicleRecordings);
            History = new VehicleHistoryStorage(paths);
            History.CreateSession("1M8GDM9AXKP042788", "U1", "HDS", new List<VehicleHistoryComponent>());
            SimpleIoc.Default.Register<IVehicleHistoryStorage>(() => History);
            SimpleIoc.Default.Register<IQuickListService>(() => new EmptyQuickList());
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // The UI thread is not the test's thread: work for it is queued, as while the shell is busy.
            var ui = new System.Threading.Thread(DispatcherHelper.Initialize);
            ui.Start();
            ui.Join();
        }

        public static void Start() { }

        public static VehicleHistoryTestResult LastTestResult =>
            History.GetCurrentSession().Entries.OfType<VehicleHistoryTestResultEntry>().LastOrDefault()?.TestResult;

        class EmptyQuickList : IQuickListService
        {
            public ReadOnlyCollection<IXvdsDatapoint> QuickList => new List<IXvdsDatapoint>().AsReadOnly();
            public int MaxCount => 10; public int Count => 0; public bool IsFull => false;
            public bool Contains(IXvdsDatapoint datapoint) => false; public bool Add(IXvdsDatapoint datapoint) => false;
            public void Remove(IXvdsDatapoint datapoint) { } public void Clear() { }
        }
    }
}
