using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Base.Tests
{
    /// <summary>A datapoint whose readings the test sets.</summary>
    class FakeDatapoint : IXvdsDatapoint
    {
        public FakeDatapoint(uint id, string value = "0", string units = "") { Id = id; Value = value; Units = units; }
        public string Value { get; set; }
        public string Units { get; set; }
        public string ReferenceUrl { get; set; }
        public bool IsValidValue { get; set; } = true;
        public uint Id { get; }
        public string LongDescription => "Datapoint " + Id;
        public string ValueWithUnit => Value + " " + Units;
        public List<DatapointEnum> Enumerations { get; set; } = new List<DatapointEnum>();
        public IXvdsModule Module { get; set; }
        public string AlternateDescription => null; public string AlternateUnits => null; public string AlternateUnitsNative => null;
        public string AlternateValue => null; public IXvdsCategory Category => null; public string EnglishUnits => null;
        public string EnglishUnitsNative => null; public string EnglishValue => null; public string EnglishValueMaximum => null;
        public string EnglishValueMinimum => null; public bool IsReadOnly { get; set; } public string MaximumValue => null;
        public string MetricUnits => null; public string MetricUnitsNative => null; public string MetricValue => null;
        public string MetricValueMaximum => null; public string MetricValueMinimum => null; public string MinimumValue => null;
        public string Name => null; public string OemTag => null; public string RawValue => Value; public int ReadAccessLevel => 0;
        public string ShortDescription => null; public bool Subscribed => false; public uint Timestamp => 0; public int Udi => (int)Id;
        public NotificationType ValueType => default; public int WriteAccessLevel => 0;
        public IList<IXvdsCategory> GetContainerCategories(XvdsCategoryType categoryType) => new List<IXvdsCategory>();
        public bool Subscribe() => true; public bool Unsubscribe() => true;
        public void UpdateAttributes(DatapointAttributes attributes) { }
        public void UpdateAttributes(DatapointAttributes attributes, UnitType unitType) { }
        public void UpdateDescriptions() { } public void UpdateEnumerations() { }
    }

    /// <summary>A module that keeps its datapoints by id and records every reply and subscription.</summary>
    class FakeModule : IXvdsModule
    {
        public ModuleDescriptor ModuleDescriptor => new ModuleDescriptor(EcuId, ModuleId); public IList<IXvdsFaultCode> Faults => null; public IList<IXvdsFaultCode> InactiveFaults => null;
        IList<IXvdsDatapoint> IXvdsModule.Datapoints => null;
        public Dictionary<uint, FakeDatapoint> Datapoints = new Dictionary<uint, FakeDatapoint>();
        public List<string> Replies = new List<string>();
        public List<IXvdsDatapoint> Subscribed = new List<IXvdsDatapoint>();

        public FakeDatapoint Add(uint id, string value = "0", string units = "") => Datapoints[id] = new FakeDatapoint(id, value, units) { Module = this };
        public void Receive(uint id, string value) { Datapoints[id].Value = value; DatapointReceived?.Invoke(this, new DatapointReceivedEventArgs(Datapoints[id])); }

        public event DatapointReceivedEventHandler DatapointReceived;
        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;
        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;
        public event FaultCodeReceivedEventHandler FaultCodeReceived;
        public event FaultInformationReceivedEventHandler FaultInformationReceived;
        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;
        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;
        public UnitType UnitType { get; set; } = UnitType.English;
        public bool SendMessageResponse(short selection, string data) { Replies.Add(data); return true; }
        public IXvdsDatapoint CreateDatapoint(uint id) => Datapoints[id];
        public IXvdsDatapoint GetDatapoint(int udi) => Datapoints.TryGetValue((uint)udi, out var dp) ? dp : null;
        public IXvdsDatapoint GetDatapoint(Udi udi) => GetDatapoint((int)udi);
        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints, bool notifyCurrentValue) => SubscribeDatapoints(datapoints);
        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints) { Subscribed.AddRange(datapoints.Except(Subscribed)); return true; }
        public bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints) { Subscribed.RemoveAll(datapoints.Contains); return true; }
        public bool UnsubscribeDatapoints() { Subscribed.Clear(); return true; }
        public IXvdsCategory GetCategoryById(int categoryId) => null;

        public AutoIdItem AutoIdItem => throw new NotSupportedException(); public bool CanClearAllFaults => false;
        public ConnectionStatus ConnectionStatus => default; public int EcuId => 0; public IList<int> EventGroups => null;
        public IList<int> ExtendedFaultInfoGroups => null; public FaultClearingSupport FaultClearingSupport => default;
        public IList<IXvdsFaultCode> FaultCodes => null; public IList<IXvdsModule> Children => null; public int Handle => 0;
        public bool Initialized => true; public string Language => null; public int ModuleId => 0; public string ApplicationName => null;
        public string Name { get; set; } public bool NeedsGuiSupport => false; public Protocol Protocol => default; public bool Registered => true;
        public int RegistrationResult => 0; public string Rp1210Name { get; set; } public bool RunningIOCommand => false;
        public IXvdsCategory SelectedCategory => null; public string ShortName { get; set; } public IList<IXvdsDatapoint> SubscribedDatapoints => Subscribed;
        public int VehicleCount => 0;
        public bool ClearFaultCodes() => throw new NotSupportedException();
        public IXvdsCategory CreateCategory(string name, string symbolicName, short vehicleIndex, short categoryIndex, int categoryId, XvdsCategoryType categoryType) => throw new NotSupportedException();
        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType, bool visibleOnly) => throw new NotSupportedException();
        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType) => throw new NotSupportedException();
        public IList<IXvdsDatapoint> GetDatapoints(IList<Udi> udis) => throw new NotSupportedException();
        public IList<IXvdsDatapoint> GetDatapoints(IList<int> udis) => throw new NotSupportedException();
        public int GetFaultCodeCount() => 0;
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref int ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref bool ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref bool ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref int ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref int ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref bool ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, byte[] ioParamRaw) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref bool ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref int ioResult) => throw new NotSupportedException();
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command) => throw new NotSupportedException();
        public bool Register() => true; public bool Register(short rp1210DeviceId, string rp1210DiscoveryString, int productId) => true;
        public bool SelectCategory(IXvdsCategory category) => true; public bool SetAbortFlag(bool abort) => true;
        public void StartVehicleApplicationQueryThread() { } public void SubscribeFaultCodeGroups() { } public bool Unregister() => true;
        public void UnsubscribeFaultCodeGroups() { } public void UpdateModuleInformation() { }
    }
}
