/*
 * Connects native-style callbacks to one managed IXvdsCallbacks handler. The static constructor
 * binds every static delegate property to a matching private static method. Because the properties
 * are static, those delegate objects stay reachable for the life of the application domain. Each
 * method turns its UTF-16 string pointers into strings with Marshal.PtrToStringUni and forwards
 * everything to the handler. The handler is a single static field, set by the instance
 * constructor, so the most recently constructed WinCallbacks receives all callbacks. If a callback
 * arrives before any instance exists, it finds the field still null.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorvodor.Xvds
{
    internal class WinCallbacks
    {
        /// <summary>
        /// Runs once before the first use of the type. So the delegate properties are set before
        /// any caller can read them, and each keeps one object for the process.
        /// </summary>
        static WinCallbacks()
        {
            ConnectionStatusCallback = CallbackConnectionStatusReceived;
            DataInputMsgCallback = CallbackDataInputMessageReceived;
            DatapointCallback = CallbackDatapointReceived;
            FaultCodeCallback = CallbackFaultCodeReceived;
            FaultInfoCallback = CallbackFaultInformationReceived;
            GaugeMsgCallback = CallbackGaugeMessageReceived;
            GeneralMsgCallback = CallbackGeneralMessageReceived;
            GenericDataInputMsgCallback = CallbackGenericDataInputMessageReceived;
            GenericMsgCallback = CallbackGenericMessageReceived;
            PowerNotificationCallback = CallbackPowerNotificationReceived;
        }

        /// <summary>
        /// Replaces the shared static handler, so every earlier instance stops receiving callbacks.
        /// </summary>
        public WinCallbacks(IXvdsCallbacks callbacks)
        {
            xvdsCallback = callbacks;
        }
        
        /// <summary>
        /// Each of these properties returns the same delegate object on every read.
        /// </summary>
        public static ConnectionStatusCallback ConnectionStatusCallback { get; private set; }

        public static DataInputMsgCallback DataInputMsgCallback { get; private set; }

        public static DatapointWithReasonCallback DatapointCallback { get; private set; }

        public static FaultCodeCallback FaultCodeCallback { get; private set; }

        public static FaultInfoCallback FaultInfoCallback { get; private set; }

        public static GaugeMsgCallback GaugeMsgCallback { get; private set; }

        public static GeneralMsgCallback GeneralMsgCallback { get; private set; }

        public static GenericDataInputMsgCallback GenericDataInputMsgCallback { get; private set; }

        public static GenericMsgCallback GenericMsgCallback { get; private set; }

        public static PowerNotificationCallback PowerNotificationCallback { get; private set; }

        private static void CallbackConnectionStatusReceived(int moduleHandle, short statusCode)
        {
            xvdsCallback.OnConnectionStatusCallback(moduleHandle, statusCode);
        }

        /// <summary>
        /// PtrToStringUni reads up to the terminating null character and returns null for
        /// IntPtr.Zero, so a missing argument reaches the handler as null, not as "".
        /// </summary>
        private static void CallbackDataInputMessageReceived(int moduleHandle, IntPtr title, IntPtr message,
                                                             short type, IntPtr max, IntPtr min, IntPtr data, int reason)
        {
            string titleStr = Marshal.PtrToStringUni(title);
            string messageStr = Marshal.PtrToStringUni(message);
            string maxStr = Marshal.PtrToStringUni(max);
            string minStr = Marshal.PtrToStringUni(min);
            string dataStr = Marshal.PtrToStringUni(data);

            xvdsCallback.OnDataInputMessageCallback(moduleHandle, titleStr, messageStr, type, maxStr, minStr, dataStr,
                                                    reason);
        }

        /// <summary>
        /// Raw, English, metric and alternate readings each arrive as a separate string; vdsid,
        /// timestamp and reasonCode are passed on unchanged.
        /// </summary>
        private static void CallbackDatapointReceived(int moduleHandle, uint vdsid, uint timestamp,
                                                      NotificationType reasonCode, IntPtr rawData, IntPtr englishData,
                                                      IntPtr metricData, IntPtr alternateData)
        {
            string rawDataStr = Marshal.PtrToStringUni(rawData);

            string englishDataStr = Marshal.PtrToStringUni(englishData);

            string metricDataStr = Marshal.PtrToStringUni(metricData);

            string alternateDataStr = Marshal.PtrToStringUni(alternateData);

            xvdsCallback.OnDatapointCallback(moduleHandle, vdsid, timestamp, reasonCode, rawDataStr, englishDataStr,
                                             metricDataStr, alternateDataStr);
        }

        /// <summary>
        /// The fault buffer is not turned into a string here. It is passed on as a pointer together
        /// with faultLength, and the handler decides how to read it.
        /// </summary>
        private static void CallbackFaultCodeReceived(int moduleHandle, int groupId, uint timestamp, long faultId,
                                                      IntPtr faultData, uint faultLength, int key)
        {
            xvdsCallback.OnFaultCodeCallback(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
        }

        /// <summary>
        /// Only the header and fault text are converted; freezeFrameCategoryName is passed on as a
        /// raw pointer.
        /// </summary>
        private static void CallbackFaultInformationReceived(int moduleHandle, IntPtr headerText, IntPtr faultText,
                                                             bool freezeFrameAvailable, int freezeFrameCategoryID,
                                                             IntPtr freezeFrameCategoryName)
        {
            string headerTextStr = Marshal.PtrToStringUni(headerText);

            string faultTextStr = Marshal.PtrToStringUni(faultText);

            xvdsCallback.OnFaultInformationCallback(moduleHandle, headerTextStr, faultTextStr,
                                                    freezeFrameAvailable,
                                                    freezeFrameCategoryID, freezeFrameCategoryName);
        }

        /// <summary>
        /// rangeHigh, rangeLow and value are passed on as plain ints; only title, message and units
        /// are converted.
        /// </summary>
        private static void CallbackGaugeMessageReceived(int moduleHandle, IntPtr title, IntPtr message,
                                                         int rangeHigh,
                                                         int rangeLow, int value, IntPtr units, int reason)
        {
            string titleStr = Marshal.PtrToStringUni(title);

            string messageStr = Marshal.PtrToStringUni(message);

            string unitsStr = Marshal.PtrToStringUni(units);

            xvdsCallback.OnGaugeMessageCallback(moduleHandle, titleStr, messageStr, rangeHigh, rangeLow, value,
                                                unitsStr, reason);
        }

        private static void CallbackGeneralMessageReceived(int moduleHandle, IntPtr title, IntPtr message, short number,
                                                           IntPtr choices, int reason)
        {
            string titleStr = Marshal.PtrToStringUni(title);

            string messageStr = Marshal.PtrToStringUni(message);

            string choicesStr = Marshal.PtrToStringUni(choices);

            xvdsCallback.OnGeneralMessageCallback(moduleHandle, titleStr, messageStr, number, choicesStr, reason);
        }

        /// <summary>
        /// Unlike the module callbacks, this one has no module handle. result is passed by ref, and
        /// the response buffer pointer and bufferSize are passed on, so the handler can write an
        /// answer back to the caller.
        /// </summary>
        private static void CallbackGenericDataInputMessageReceived(IntPtr message, int buttonReason, int iconReason,
                                                                    ref int result, IntPtr responseMessagePtr,
                                                                    int bufferSize, char passwordChar)
        {
            string messageStr = Marshal.PtrToStringUni(message);
            xvdsCallback.OnGenericDataInputMessageCallback(messageStr, buttonReason, iconReason, ref result,
                                                           responseMessagePtr, bufferSize, passwordChar);
        }

        /// <summary>
        /// result is passed by ref, so whatever the handler assigns is what the caller sees after
        /// the call returns.
        /// </summary>
        private static void CallbackGenericMessageReceived(IntPtr message, int buttonReason, int iconReason,
                                                           ref int result)
        {
            string messageStr = Marshal.PtrToStringUni(message);
            xvdsCallback.OnGenericMessageCallback(messageStr, buttonReason, iconReason, ref result);
        }

        /// <summary>
        /// param and the power and battery values are forwarded without any conversion.
        /// </summary>
        private static void CallbackPowerNotificationReceived(IntPtr param, PowerSource powerSource,
                                                              BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            xvdsCallback.OnPowerNotificationCallback(param, powerSource, batteryFlag, batteryCurrentChargeValue);
        }

        /// <summary>
        /// Shared by all static callback methods and all instances; whichever instance was
        /// constructed last determines where notifications go.
        /// </summary>
        private static IXvdsCallbacks xvdsCallback;
    }
}
