/*
 * Forwards callbacks raised by unmanaged code to a managed IXvdsCallbacks implementation. The
 * static constructor builds one delegate per callback kind and exposes each through a static
 * property, so those delegates can be handed to native code. Each delegate targets a private
 * static forwarder that turns UTF-8 string pointers into managed strings and calls the matching
 * method on the implementation stored in a static field. An instance of the relay must be
 * constructed before any callback fires, because every forwarder dereferences that field.
 */
using System;

namespace Dorvodor.Xvds
{
    class XvdsCallbackRelay
    {

        /// <summary>
        /// Shared by every instance and every forwarder; it stays null until a relay is
        /// constructed, and each later construction replaces it for all callbacks at once.
        /// </summary>
        static IXvdsCallbacks api;

        /// <summary>
        /// These properties have private setters, so only this class assigns them, in the static
        /// constructor. Because static references hold the delegates, they stay reachable for the
        /// life of the process while native code keeps their function pointers.
        /// </summary>
        public static ConnectionStatusCallback ConnectionStatus { get; private set; }
        public static DataInputMsgCallback DataInputMsg { get; private set; }
        public static DatapointWithReasonCallback DatapointWithReason { get; private set; }
        public static FaultCodeCallback FaultCode { get; private set; }
        public static FaultInfoCallback FaultInfo { get; private set; }
        public static GaugeMsgCallback GaugeMsg { get; private set; }
        public static GeneralMsgCallback GeneralMsg { get; private set; }
        public static GenericDataInputMsgCallback GenericDataInputMsg { get; private set; }
        public static GenericMsgCallback GenericMsg { get; private set; }
        public static PowerNotificationCallback PowerNotification { get; private set; }

        /// <summary>
        /// Storing into a static field means the most recently constructed relay decides where
        /// every callback goes, including callbacks from relays constructed earlier.
        /// </summary>
        public XvdsCallbackRelay(IXvdsCallbacks callbacks)
        {
            api = callbacks;
        }

        /// <summary>
        /// Runs before the first access to any static member, so the delegate properties are
        /// already set when code reads them to register with native code.
        /// </summary>
        static XvdsCallbackRelay()
        {
            ConnectionStatus = new ConnectionStatusCallback(UnmanagedToManagedConnectionStatus);
            DataInputMsg = new DataInputMsgCallback(UnmanagedToManagedDataInputMessage);
            DatapointWithReason = new DatapointWithReasonCallback(UnmanagedToManagedDatapointWithReason);
            FaultCode = new FaultCodeCallback(UnmanagedToManagedFaultCodeMessage);
            FaultInfo = new FaultInfoCallback(UnmanagedToManagedFaultInfo);
            GaugeMsg = new GaugeMsgCallback(UnmanagedToManagedGaugeMessage);
            GeneralMsg = new GeneralMsgCallback(UnmanagedToManagedGeneralMessage);
            GenericDataInputMsg = new GenericDataInputMsgCallback(UnmanagedToManagedGenericDataInput);
            GenericMsg = new GenericMsgCallback(UnmanagedToManagedGenericMessage);
            PowerNotification = new PowerNotificationCallback(UnmanagedToManagedPowerNotification);
        }

        #region Callback_Support
        static void UnmanagedToManagedConnectionStatus(int deviceId, short status)
        {
            api.ConnectionStatus(deviceId, status);
        }


        /// <summary>
        /// Converts each of the five string pointers separately and passes them on in the same
        /// order, with port and timestamp unchanged.
        /// </summary>
        static void UnmanagedToManagedDataInputMessage(int deviceId, IntPtr messageKey,
                                                      IntPtr eventKey, short port,
                                                      IntPtr datakey1, IntPtr datakey2,
                                                      IntPtr notificationSource, int timestamp)
        {
            string mkey = Utilities.PtrToStringUTF8(messageKey);
            string ekey = Utilities.PtrToStringUTF8(eventKey);
            string d1key = Utilities.PtrToStringUTF8(datakey1);
            string d2key = Utilities.PtrToStringUTF8(datakey2);
            string source = Utilities.PtrToStringUTF8(notificationSource);
            api.DataInput(deviceId, mkey, ekey, port, d1key, d2key, source, timestamp);
        }
        /// <summary>
        /// The message and event keys arrive here as unsigned integers, not as string pointers as
        /// in the data input and general callbacks, so only the four text pointers are converted.
        /// </summary>
        static void UnmanagedToManagedDatapointWithReason(int deviceId, uint messageKey,
                                                            uint eventKey, NotificationType reason,
                                                            IntPtr notificationSource,
                                                            IntPtr ReasonText, IntPtr destination,
                                                            IntPtr ReasonTextArg)
        {
            string notification = Utilities.PtrToStringUTF8(notificationSource);
            string reasonText = Utilities.PtrToStringUTF8(ReasonText);
            string destn = Utilities.PtrToStringUTF8(destination);
            string reasonTextArg = Utilities.PtrToStringUTF8(ReasonTextArg);

            api.DatapointWithReason(deviceId, messageKey, eventKey, reason, notification, reasonText, destn, reasonTextArg);
        }

        /// <summary>
        /// Converts nothing: fmi stays an IntPtr here, although the fault info callback converts
        /// its FMI pointer to a string, so the implementation receives the raw pointer.
        /// </summary>
        static void UnmanagedToManagedFaultCodeMessage(int deviceId, int protocol,
                                                       uint pgn, long spn,
                                                       IntPtr fmi, uint sourceAddress,
                                                       int timestamp)
        {
            api.FaultCode(deviceId, protocol, pgn, spn, fmi, sourceAddress, timestamp);
        }
  
        /// <summary>
        /// Converts only the FMI and source address; description is forwarded as the raw IntPtr.
        /// </summary>
        static void UnmanagedToManagedFaultInfo(int deviceId, IntPtr FMI, IntPtr alertSourceAddress,
                                                         bool lampStatus, int faultInfoType,
                                                         IntPtr description)
        {
            string fmi = Utilities.PtrToStringUTF8(FMI);
                          string source = Utilities.PtrToStringUTF8(alertSourceAddress);
                          api.FaultInfo(deviceId, fmi, source, lampStatus, faultInfoType, description);
        }

        /// <summary>
        /// Converts the three text pointers; reading, min, max and zone are forwarded untouched, so
        /// any check that reading lies between min and max is up to the implementation.
        /// </summary>
        static void UnmanagedToManagedGaugeMessage(int deviceId, IntPtr gaugeName, IntPtr portName,
                                                        int reading, int min, int max,
                                                        IntPtr units, int zone)
        {
            string name = Utilities.PtrToStringUTF8(gaugeName);
            string port = Utilities.PtrToStringUTF8(portName);
            string unit = Utilities.PtrToStringUTF8(units);

            api.Gauge(deviceId, name, port, reading, min, max, unit, zone);
        }

        static void UnmanagedToManagedGeneralMessage(int deviceId, IntPtr messageKey,
                                                    IntPtr eventKey, short port,
                                                    IntPtr notificationSource, int timestamp)
        {
           string messageKeyString = Utilities.PtrToStringUTF8(messageKey);
           string eventKeyString = Utilities.PtrToStringUTF8(eventKey);
           string sourceString = Utilities.PtrToStringUTF8(notificationSource);
           api.General(deviceId, messageKeyString, eventKeyString, port, sourceString, timestamp);
        }

        /// <summary>
        /// Takes no device id, and every argument, including the deviceType pointer, is passed on
        /// exactly as received.
        /// </summary>
        static void UnmanagedToManagedPowerNotification(IntPtr deviceType, PowerSource powerSource,
                                               BatteryStatus batteryComponentStatus,int batteryVoltage)
        {
            api.Notification(deviceType,
                         powerSource,
                         batteryComponentStatus,
                         batteryVoltage);
        }

        
        /// <summary>
        /// Here the device identifier arrives as a string pointer rather than an int. Because
        /// readings is passed by ref, the implementation receives the same reference that the
        /// native side supplied, and any value it writes there can be seen by the native caller.
        /// </summary>
        static void UnmanagedToManagedGenericMessage(IntPtr deviceId, int messageId,
                                             int readingCount, ref int readings)
        {
            string id = Utilities.PtrToStringUTF8(deviceId);
            api.GenericMessage(id, messageId, readingCount, ref readings);
        }

        /// <summary>
        /// Only deviceName is converted; notificationSource stays a pointer. Because resultCode is
        /// passed by ref, the implementation can set a result that the native caller can read after
        /// the call returns.
        /// </summary>
        static void UnmanagedToManagedGenericDataInput(IntPtr deviceName,
                                               int eventId,
                                               int timestamp,
                                               ref int resultCode,
                                               IntPtr notificationSource,
                                               int dataInputEventCount,
                                               char Flags)
        {
            string device = Utilities.PtrToStringUTF8(deviceName);
            api.GenericDataInput(device, eventId, timestamp, ref resultCode, notificationSource, dataInputEventCount, Flags);
        }
        #endregion
    }
}
