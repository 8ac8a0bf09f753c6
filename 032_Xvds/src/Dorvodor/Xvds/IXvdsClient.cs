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
    }
}
