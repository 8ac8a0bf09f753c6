using System;
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    public interface IXvdsClient : IDisposable
    {
        event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;
        event DataInputMessageReceivedEventHandler DataInputMessageReceived;
        event DatapointReceivedEventHandler DatapointReceived;
        event FaultCodeReceivedEventHandler FaultCodeReceived;
        event FaultInformationReceivedEventHandler FaultInformationReceived;
        event GaugeMessageReceivedEventHandler GaugeMessageReceived;
        event GeneralMessageReceivedEventHandler GeneralMessageReceived;
        event GenericDataInputMessageReceivedEventHandler GenericDataInputMessageReceived;
        event GenericMessageReceivedEventHandler GenericMessageReceived;
        event PowerNotificationReceivedEventHandler PowerNotificationReceived;
        event UnitTypeChangedEventHandler UnitTypeChanged;

        string Language { get; set; }
        LogSettings LogSettings { get; }
        IList<IXvdsModule> Modules { get; }
        PowerState PowerState { get; }
        ConnectionStatus ConnectionStatus { get; }
        IDeviceApi Api { get; }

        IXvdsModule CreateModule(AutoIdItem autoIdItem);
        IXvdsPlaybackSession CreatePlaybackSession();
        IXvdsRecordingSession CreateRecordingSession();

        string GetDictionaryValue(string key);
        void SetDictionaryValue(string key, string value);
        void StartVehicleApplicationQueryThreads();
        void SubscribeFaultCodeGroups();
        void UnsubscribeFaultCodeGroups();
        /// <summary>The test datapoints of every module's test categories.</summary>
        IList<IXvdsDatapoint> Tests { get; }

        /// <summary>The fault codes of every module, each with its status byte (128 and above: inactive).</summary>
        IEnumerable<XvdsDiagnosticTroubleCode> DiagnosticTroubleCodes { get; }

        /// <summary>The time span of the vehicle's data log as last read, and the days it covers.</summary>
        DateTime DataLogRangeStart { get; set; }
        DateTime DataLogRangeEnd { get; set; }
        int DataLogRange { get; }

        /// <summary>The vehicle as its connected modules give it; null while none is connected.</summary>
        IXvdsVehicleProtocol GetConnectedVehicleProtocol();
        /// <summary>Reads the connected modules' fault groups in the background.</summary>
        System.Threading.Tasks.Task QueryProtocolAsync();
        bool IsProtocolQueryBusy { get; }
        /// <summary>The fault codes of the active (connected) vehicle: its connected modules' fault codes.</summary>
        IList<IXvdsFaultCode> GetActiveVehicleFaults();
        /// <summary>Clears the connected vehicle's faults: those of every connected module that can clear them all.</summary>
        bool ClearActiveVehicleFaults();
        /// <summary>Clears one fault code of the module with the given short name.</summary>
        bool ClearVehicleFaults(string moduleShortName, long faultId);
        /// <summary>The fault code table of the named module.</summary>
        IXvdsDataSource GetVehicleFaultCodeTable(IXvdsVehicleProtocol protocol, string moduleShortName);
        FaultSuggestionManager FaultSuggestionManager { get; }
    }
}
