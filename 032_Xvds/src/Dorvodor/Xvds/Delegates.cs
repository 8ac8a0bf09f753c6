/*
 * Callback signatures come in three layers for each kind of notification. The callback delegates
 * take IntPtr for text, and the matching CallbackEventHandler delegates take string in those
 * places, so text must be converted between the two. The ReceivedEventHandler delegates follow the
 * .NET event pattern of a sender plus an event-args object. Most signatures carry a module handle
 * so a handler can tell which module raised it; the generic message, generic data input and
 * heartbeat delegates have none.
 */
using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Same parameter types as ConnectionStatusCallbackEventHandler, since no text is passed and
    /// nothing needs converting.
    /// </summary>
    public delegate void ConnectionStatusCallback(int ModHandle, short StatusCode);

    public delegate void ConnectionStatusCallbackEventHandler(int moduleHandle, short statusCode);

    public delegate void ConnectionStatusReceivedEventHandler(object sender, ConnectionStatusReceivedEventArgs e);

    public delegate void DataInputMessageCallbackEventHandler(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason);

    public delegate void DataInputMessageReceivedEventHandler(object sender, DataInputMessageReceivedEventArgs e);

    public delegate void DataInputMsgCallback(int ModHandle, IntPtr Title, IntPtr Msg, short Type, IntPtr Max, IntPtr Min, IntPtr Data, int Reason);

    public delegate void DatapointCallback(int ModHandle, uint Vdsid, uint Timestamp, IntPtr RawData, IntPtr EnglishData, IntPtr MetricData, IntPtr AlternateData);

    /// <summary>
    /// Carries a NotificationType reason code that DatapointCallback lacks, so its parameter list
    /// matches DatapointWithReasonCallback rather than DatapointCallback.
    /// </summary>
    public delegate void DatapointCallbackEventHandler(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData);

    public delegate void DatapointReceivedEventHandler(object sender, DatapointReceivedEventArgs e);

    public delegate void DatapointWithReasonCallback(int lModHandle, uint Vdsid, uint ulTimestamp, NotificationType ulReasonCode, IntPtr szRawData, IntPtr szEnglishData, IntPtr szMetricData, IntPtr szAltData);

    public delegate void FaultCodeCallback(int ModHandle, int GroupID, uint Timestamp, long FaultID, IntPtr FaultData, uint FaultLen, int Key);

    /// <summary>
    /// Fault data stays an IntPtr here, unlike the text in other handlers, and faultLength is
    /// passed alongside it.
    /// </summary>
    public delegate void FaultCodeCallbackEventHandler(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key);

    public delegate void FaultInfoCallback(int ModHandle, IntPtr HeaderText, IntPtr FaultInfo, bool FreezeFrameAvailable, int FreezeFrameCategoryID, IntPtr FreezeFrameCategoryName);

    /// <summary>
    /// Header and fault text arrive as strings, but the freeze frame category name is still an
    /// IntPtr, as in FaultInfoCallback.
    /// </summary>
    public delegate void FaultInformationCallbackEventHandler(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName);

    public delegate void FaultInformationReceivedEventHandler(object sender, FaultInformationReceivedEventArgs e);

    public delegate void GaugeMessageCallbackEventHandler(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason);

    public delegate void GaugeMessageReceivedEventHandler(object sender, GaugeMessageReceivedEventArgs e);

    public delegate void GaugeMsgCallback(int ModHandle, IntPtr Title, IntPtr Msg, int RangeHi, int RangeLo, int Value, IntPtr Units, int Reason);

    public delegate void GeneralMessageCallbackEventHandler(int moduleHandle, string title, string message, short number, string choices, int reason);

    public delegate void GeneralMessageReceivedEventHandler(object sender, GeneralMessageReceivedEventArgs e);

    public delegate void GeneralMsgCallback(int ModHandle, IntPtr Title, IntPtr Msg, short Num, IntPtr Choices, int Reason);

    /// <summary>
    /// The ref int result is how a handler hands a choice back; reply text goes through
    /// responseMessagePtr with bufferSize passed alongside, not through a string.
    /// </summary>
    public delegate void GenericDataInputMessageCallbackEventHandler(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar);

    public delegate void GenericDataInputMessageReceivedEventHandler(object sender, GenericDataInputMessageReceivedEventArgs e);

    public delegate void GenericDataInputMsgCallback(IntPtr Msg, int ButtonReason, int IconReason, ref int Result, IntPtr ResponseMsgText, int BufSize, char PasswordChar);

    /// <summary>
    /// Like the data input variant but without a reply buffer, so result is the only value
    /// returned.
    /// </summary>
    public delegate void GenericMessageCallbackEventHandler(string message, int buttonReason, int iconReason, ref int result);

    public delegate void GenericMessageReceivedEventHandler(object sender, GenericMessageReceivedEventArgs e);

    public delegate void GenericMsgCallback(IntPtr Msg, int ButtonReason, int IconReason, ref int Result);

    /// <summary>
    /// Takes and returns nothing, so it can only signal that a beat happened.
    /// </summary>
    public delegate void HeartbeatCallback();
}
