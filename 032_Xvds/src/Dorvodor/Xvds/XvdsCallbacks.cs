/*
 * Implements IXvdsCallbacks by turning each forwarded callback into a .NET event. Data flows from
 * a WinCallbacks static method, through the matching On* method here, to the event's subscribers.
 * Building an instance creates a WinCallbacks bound to it, which makes this object the shared
 * target of every static callback method. As a result, only the most recently created
 * XvdsCallbacks raises events. The delegate properties return WinCallbacks' static delegates, so
 * every instance returns the same objects. When an event has no subscribers, the notification is
 * dropped.
 */
using System;

namespace Dorvodor.Xvds
{
    internal class XvdsCallbacks : IXvdsCallbacks
    {
        /// <summary>
        /// Creating a second XvdsCallbacks redirects every callback away from this one, even though
        /// this object's events stay subscribed.
        /// </summary>
        public XvdsCallbacks()
        {
            Callbacks = new WinCallbacks(this);
        }

        private WinCallbacks Callbacks { get; set; }
       
        public event ConnectionStatusCallbackEventHandler ConnectionStatusCallbackReceived;

        /// <summary>
        /// Returns the static delegate, so the value does not depend on which XvdsCallbacks
        /// instance is asked.
        /// </summary>
        public ConnectionStatusCallback ConnectionStatusCallback
        {
            get { return WinCallbacks.ConnectionStatusCallback; }
        }

        public event DataInputMessageCallbackEventHandler DataInputMessageCallbackReceived;

        public DataInputMsgCallback DataInputMessageCallback
        {
            get { return WinCallbacks.DataInputMsgCallback; }
        }

        public event DatapointCallbackEventHandler DatapointCallbackReceived;

        public DatapointWithReasonCallback DatapointCallback
        {
            get { return WinCallbacks.DatapointCallback; }
        }

        public event FaultCodeCallbackEventHandler FaultCodeCallbackReceived;

        public FaultCodeCallback FaultCodeCallback
        {
            get { return WinCallbacks.FaultCodeCallback; }
        }

        public event FaultInformationCallbackEventHandler FaultInformationCallbackReceived;

        public FaultInfoCallback FaultInformationCallback
        {
            get { return WinCallbacks.FaultInfoCallback; }
        }

        public event GaugeMessageCallbackEventHandler GaugeMessageCallbackReceived;

        public GaugeMsgCallback GaugeMessageCallback
        {
            get { return WinCallbacks.GaugeMsgCallback; }
        }

        public event GeneralMessageCallbackEventHandler GeneralMessageCallbackReceived;

        public GeneralMsgCallback GeneralMessageCallback
        {
            get { return WinCallbacks.GeneralMsgCallback; }
        }

        public event GenericDataInputMessageCallbackEventHandler GenericDataInputMessageCallbackReceived;

        public GenericDataInputMsgCallback GenericDataInputMessageCallback
        {
            get { return WinCallbacks.GenericDataInputMsgCallback; }
        }

        public event GenericMessageCallbackEventHandler GenericMessageCallbackReceived;

        public GenericMsgCallback GenericMessageCallback
        {
            get { return WinCallbacks.GenericMsgCallback; }
        }

        public event PowerNotificationCalllbackEventHandler PowerNotificationCallbackReceived;

        public PowerNotificationCallback PowerNotificationCallback
        {
            get { return WinCallbacks.PowerNotificationCallback; }
        }

        /// <summary>
        /// With no subscribers the status notification is discarded.
        /// </summary>
        public void OnConnectionStatusCallback(int moduleHandle, short statusCode)
        {
            if (ConnectionStatusCallbackReceived != null)
                ConnectionStatusCallbackReceived(moduleHandle, statusCode);
        }

        public void OnDataInputMessageCallback(int moduleHandle, string title, string message, short type, string max,
                                               string min, string data, int reason)
        {
            if (DataInputMessageCallbackReceived != null)
                DataInputMessageCallbackReceived(moduleHandle, title, message, type, max, min, data, reason);
        }

        /// <summary>
        /// Any of the four data strings can be null when the matching pointer was IntPtr.Zero.
        /// </summary>
        public void OnDatapointCallback(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode,
                                        string rawData, string englishData, string metricData, string alternateData)
        {
            if (DatapointCallbackReceived != null)
                DatapointCallbackReceived(moduleHandle, vdsid, timestamp, reasonCode, rawData, englishData, metricData,
                                          alternateData);
        }

        /// <summary>
        /// faultData is still a raw pointer here; subscribers must use faultLength to know how much
        /// of it to read.
        /// </summary>
        public void OnFaultCodeCallback(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData,
                                        uint faultLength, int key)
        {
            if (FaultCodeCallbackReceived != null)
                FaultCodeCallbackReceived(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
        }

        /// <summary>
        /// freezeFrameCategoryName stays a pointer, while the header and fault text are already
        /// strings.
        /// </summary>
        public void OnFaultInformationCallback(int moduleHandle, string headerText, string faultText,
                                               bool freezeFrameAvailable, int freezeFrameCategoryID,
                                               IntPtr freezeFrameCategoryName)
        {
            if (FaultInformationCallbackReceived != null)
                FaultInformationCallbackReceived(moduleHandle, headerText, faultText, freezeFrameAvailable,
                                                 freezeFrameCategoryID, freezeFrameCategoryName);
        }

        /// <summary>
        /// The range values and value are forwarded as they came, with no check that value lies
        /// between rangeLow and rangeHigh.
        /// </summary>
        public void OnGaugeMessageCallback(int moduleHandle, string title, string message, int rangeHigh,
                                           int rangeLow, int value, string units, int reason)
        {
            if (GaugeMessageCallbackReceived != null)
                GaugeMessageCallbackReceived(moduleHandle, title, message, rangeHigh, rangeLow, value, units, reason);
        }

        /// <summary>
        /// choices is a single string as delivered; any splitting into separate options is left to
        /// subscribers.
        /// </summary>
        public void OnGeneralMessageCallback(int moduleHandle, string title, string message, short number,
                                             string choices, int reason)
        {
            if (GeneralMessageCallbackReceived != null)
                GeneralMessageCallbackReceived(moduleHandle, title, message, number, choices, reason);
        }

        /// <summary>
        /// Subscribers report back through ref result. With no subscriber, result keeps the value
        /// it came in with. With several subscribers, they share the same variable, so each sees
        /// the previous one's value and the last assignment wins.
        /// </summary>
        public void OnGenericDataInputMessageCallback(string message, int buttonReason, int iconReason, ref int result,
                                                      IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            if (GenericDataInputMessageCallbackReceived != null)
                GenericDataInputMessageCallbackReceived(message, buttonReason, iconReason, ref result,
                                                        responseMessagePtr, bufferSize, passwordChar);
        }

        /// <summary>
        /// The same ref result rules apply: no subscriber leaves result unchanged, and the last
        /// subscriber to assign it decides the outcome.
        /// </summary>
        public void OnGenericMessageCallback(string message, int buttonReason, int iconReason, ref int result)
        {
            if (GenericMessageCallbackReceived != null)
                GenericMessageCallbackReceived(message, buttonReason, iconReason, ref result);
        }

        /// <summary>
        /// No module handle here. param, the power source, the battery flag and the charge value
        /// pass through unchanged to the event.
        /// </summary>
        public void OnPowerNotificationCallback(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag,
                                                int batteryCurrentChargeValue)
        {
            if (PowerNotificationCallbackReceived != null)
                PowerNotificationCallbackReceived(param, powerSource, batteryFlag, batteryCurrentChargeValue);
        }
    }
}
