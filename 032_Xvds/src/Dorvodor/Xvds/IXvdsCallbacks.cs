/*
 * Defines a callback hub for ten kinds of device notifications: connection status, data input,
 * datapoint, fault code, fault information, gauge, general message, generic data input, generic
 * message and power. For each kind, an implementer exposes a delegate property, an event and an On
 * method that takes that notification's fields. The interface does not fix how these three relate,
 * so check the implementing class before assuming that an On method raises its event.
 */
using System;

namespace Dorvodor.Xvds
{
    public interface IXvdsCallbacks
    {
        /// <summary>
        /// The delegate types do not always share their property's name: DatapointCallback is a
        /// DatapointWithReasonCallback, and several types use the short Msg and Info forms.
        /// </summary>
        ConnectionStatusCallback ConnectionStatusCallback { get; }
        DataInputMsgCallback DataInputMessageCallback { get; }
        DatapointWithReasonCallback DatapointCallback { get; }
        FaultCodeCallback FaultCodeCallback { get; }
        FaultInfoCallback FaultInformationCallback { get; }
        GaugeMsgCallback GaugeMessageCallback { get; }
        GeneralMsgCallback GeneralMessageCallback { get; }
        GenericDataInputMsgCallback GenericDataInputMessageCallback { get; }
        GenericMsgCallback GenericMessageCallback { get; }
        PowerNotificationCallback PowerNotificationCallback { get; }

        event ConnectionStatusCallbackEventHandler ConnectionStatusCallbackReceived;
        event DataInputMessageCallbackEventHandler DataInputMessageCallbackReceived;
        event DatapointCallbackEventHandler DatapointCallbackReceived;
        event FaultCodeCallbackEventHandler FaultCodeCallbackReceived;
        event FaultInformationCallbackEventHandler FaultInformationCallbackReceived;
        event GaugeMessageCallbackEventHandler GaugeMessageCallbackReceived;
        event GeneralMessageCallbackEventHandler GeneralMessageCallbackReceived;
        event GenericDataInputMessageCallbackEventHandler GenericDataInputMessageCallbackReceived;
        event GenericMessageCallbackEventHandler GenericMessageCallbackReceived;
        event PowerNotificationCalllbackEventHandler PowerNotificationCallbackReceived;

        /// <summary>
        /// Seven of the ten On methods take moduleHandle first; the generic message, generic data
        /// input and power ones do not, so those notifications carry no module handle.
        /// </summary>
        void OnConnectionStatusCallback(int moduleHandle, short statusCode);
        void OnDataInputMessageCallback(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason);
        /// <summary>
        /// The value arrives in the same four forms that IXvdsDatapoint exposes as RawValue,
        /// EnglishValue, MetricValue and AlternateValue.
        /// </summary>
        void OnDatapointCallback(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData);
        /// <summary>
        /// The fault payload comes as an IntPtr with a separate faultLength, not as a managed
        /// array.
        /// </summary>
        void OnFaultCodeCallback(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key);
        void OnFaultInformationCallback(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName);
        void OnGaugeMessageCallback(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason);
        void OnGeneralMessageCallback(int moduleHandle, string title, string message, short number, string choices, int reason);
        /// <summary>
        /// Because result is passed by ref, whatever the implementation stores there is what the
        /// caller reads after the call returns.
        /// </summary>
        void OnGenericDataInputMessageCallback(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar);
        void OnGenericMessageCallback(string message, int buttonReason, int iconReason, ref int result);
        void OnPowerNotificationCallback(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue);
    }
}
