/*
 * Defines the contract for one diagnostic module session: registering and unregistering it,
 * browsing its categories and datapoints, subscribing to datapoint values and fault code groups,
 * reading and clearing fault codes, and sending numbered vehicle application commands. Most
 * getters are read-only, and results that arrive later reach callers through the seven events
 * rather than through return values. Categories and datapoints are looked up or created through
 * the module, then handed back to it by SelectCategory, SubscribeDatapoints and
 * UnsubscribeDatapoints. Most operations report success as a bool, while command runs return an
 * XvdsResult.
 */
namespace Dorvodor.Xvds
{
    using System.Collections.Generic;
    using System.Text;

    public interface IXvdsModule
    {
        #region Events
        event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;
        event DataInputMessageReceivedEventHandler DataInputMessageReceived;
        event DatapointReceivedEventHandler DatapointReceived;
        event FaultCodeReceivedEventHandler FaultCodeReceived;
        event FaultInformationReceivedEventHandler FaultInformationReceived;
        event GaugeMessageReceivedEventHandler GaugeMessageReceived;
        event GeneralMessageReceivedEventHandler GeneralMessageReceived;
        #endregion
        #region Properties
        /// <summary>
        /// Name, Rp1210Name, ShortName and UnitType are the only settable properties; every other
        /// member here is get-only.
        /// </summary>
        AutoIdItem AutoIdItem { get; }
        bool CanClearAllFaults { get; }
        ConnectionStatus ConnectionStatus { get; }
        int EcuId { get; }
        IList<int> EventGroups { get; }
        IList<int> ExtendedFaultInfoGroups { get; }
        FaultClearingSupport FaultClearingSupport { get; }
        /// <summary>
        /// FaultCodes, Faults and InactiveFaults all have the same IList&lt;IXvdsFaultCode&gt;
        /// type, so a caller must pick the list by its meaning, not by its type.
        /// </summary>
        IList<IXvdsFaultCode> FaultCodes { get; }
        IList<IXvdsModule> Children { get; }
        int Handle { get; }
        bool Initialized { get; }
        string Language { get; }
        int ModuleId { get; }
        string ApplicationName { get; }
        string Name { get; set; }
        bool NeedsGuiSupport { get; }
        Protocol Protocol { get; }
        bool Registered { get; }
        int RegistrationResult { get; }
        string Rp1210Name { get; set; }
        bool RunningIOCommand { get; }
        IXvdsCategory SelectedCategory { get; }
        string ShortName { get; set; }
        IList<IXvdsDatapoint> SubscribedDatapoints { get; }
        UnitType UnitType { get; set; }
        int VehicleCount { get; }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns only a bool, with no detail on why clearing failed; CanClearAllFaults and
        /// FaultClearingSupport are the members to check beforehand.
        /// </summary>
        bool ClearFaultCodes();
        IXvdsCategory CreateCategory(string name, string symbolicName, short vehicleIndex, short categoryIndex, int categoryId, XvdsCategoryType categoryType);
        IXvdsDatapoint CreateDatapoint(uint id);
        /// <summary>
        /// The overload without visibleOnly leaves the visibility filter to the implementation.
        /// </summary>
        IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType, bool visibleOnly);
        IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType);
        IXvdsCategory GetCategoryById(int categoryId);
        /// <summary>
        /// Datapoints can be fetched by the Udi type or by a plain int, singly or as a list, and
        /// the list forms mirror the single forms.
        /// </summary>
        IXvdsDatapoint GetDatapoint(Udi udi);
        IXvdsDatapoint GetDatapoint(int udi);
        IList<IXvdsDatapoint> GetDatapoints(IList<Udi> udis);
        IList<IXvdsDatapoint> GetDatapoints(IList<int> udis);
        int GetFaultCodeCount();
        /// <summary>
        /// The twelve overloads differ only in which in/out arguments they take: a StringBuilder
        /// text buffer, a raw byte array with or without a ref short size, and a ref int or ref
        /// bool result. Each returns an XvdsResult.
        /// </summary>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam,
            byte[] ioParamRaw, ref short ioParamRawSize, ref int ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, 
            byte[] ioParamRaw, ref short ioParamRawSize, ref bool ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, 
            byte[] ioParamRaw, ref bool ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam,
            ref int ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, 
            byte[] ioParamRaw, ref int ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, 
            ref bool ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, byte[] ioParamRaw);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref bool ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref int ioResult);
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command);
        bool Register();
        /// <summary>
        /// The parameterless Register and this overload both return a bool, while the outcome code
        /// is exposed separately through RegistrationResult.
        /// </summary>
        bool Register(short rp1210DeviceId, string rp1210DiscoveryString, int productId);
        bool SelectCategory(IXvdsCategory category);
        bool SendMessageResponse(short selection, string data);
        bool SetAbortFlag(bool abort);
        void StartVehicleApplicationQueryThread();
        /// <summary>
        /// notifyCurrentValue is the only difference from the single-argument overload.
        /// </summary>
        bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints, bool notifyCurrentValue);
        bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints);
        /// <summary>
        /// Fault code group subscription returns void, unlike datapoint subscription, so failures
        /// are not reported here.
        /// </summary>
        void SubscribeFaultCodeGroups();
        bool Unregister();
        bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints);
        /// <summary>
        /// The parameterless overload takes no list, unlike the one above.
        /// </summary>
        bool UnsubscribeDatapoints();
        void UnsubscribeFaultCodeGroups();
        void UpdateModuleInformation();
        #endregion
        /// <summary>Identifies the module apart from its session handle.</summary>
        ModuleDescriptor ModuleDescriptor { get; }
        /// <summary>The module's active fault codes.</summary>
        IList<IXvdsFaultCode> Faults { get; }
        /// <summary>The module's inactive fault codes.</summary>
        IList<IXvdsFaultCode> InactiveFaults { get; }
        /// <summary>The datapoints of all the module's categories.</summary>
        IList<IXvdsDatapoint> Datapoints { get; }
    }
}
