using System;
using System.IO;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The recording calls XvdsRecordingSession makes, mapped onto the engine's WI_Record* entry points.
    /// </summary>
    internal static class NativeMethods
    {
        internal static short StartAutoRecordingEx(IDeviceApi api, RecordingCompleteCallback callback) => api.WI_SetRecordingCompleteCallBack(callback);
        internal static short CreateRecordingSessionEx(IDeviceApi api, short trigger, int length, ref int session)
        {
            short result = api.WI_RecordStartSession(trigger, length, out int handle);
            session = handle;
            return result;
        }
        internal static short SetRecordingTime(IDeviceApi api, int session, XvdsTime time, bool fromTrigger) => api.WI_RecordStart(session, time, fromTrigger);
        internal static short RecordBookmark(IDeviceApi api, int session, short type) => api.WI_RecordBookMark(session, type);
        internal static short StopRecording(IDeviceApi api, int session) => api.WI_RecordStop(session);
        internal static short GetRecordingFiles(IDeviceApi api, int session, string folder) => api.WI_RecordEndSession(session, folder);
        internal static short StopAutoRecording(IDeviceApi api) => api.WI_ClearRecordingCompleteCallBack();
    }

    internal static class IOMethods
    {
        internal static DirectoryInfo CreateDirectoryInfo(string path) => new DirectoryInfo(path);
        internal static void CreateDirectory(DirectoryInfo directory) => directory.Create();
    }

    /// <summary>
    /// The exceptions of the recording session.
    /// </summary>
    internal static class Error
    {
        internal static Exception BookmarkNotRecording() => new InvalidOperationException("No recording is running.");
        internal static Exception CannotRecordBookmark(short result) => new XvdsException(result);
        internal static Exception CannotStartRecording() => new ArgumentException("A recording needs a folder.");
        internal static Exception AdapterError(short result, string message) => new XvdsException(result, message);
    }

    /// <summary>
    /// The playback calls XvdsPlaybackSession makes, mapped onto the engine's WI_Playback* entry points.
    /// </summary>
    internal static class Generated
    {
        internal static short XVDS_Playback_InstallStateCallback(IDeviceApi api, PlaybackStatusCallback callback) => api.WI_SetPlaybackStatusCallBack(callback);
        internal static short XVDS_Playback_UninstallStateCallback(IDeviceApi api) => api.WI_ClearPlaybackStatusCallBack();
        internal static short XVDS_Playback_Open(IDeviceApi api, string path, string language, ref int length, ref int session)
        {
            short result = api.WI_PlaybackStartSession(path, language, out int total, out int handle);
            length = total;
            session = handle;
            return result;
        }
        internal static short XVDS_Playback_GetPlaybackModuleCount(IDeviceApi api, int session, ref short count)
        {
            short result = api.WI_PlaybackGetModuleCount(session, out short value);
            count = value;
            return result;
        }
        internal static short XVDS_Playback_GetPlaybackModule(IDeviceApi api, int session, short index, ref XvdsPlaybackModuleInfo info) => api.WI_PlaybackGetModuleInfo(session, index, ref info);
        internal static short XVDS_Playback_Close(IDeviceApi api, int session) => api.WI_PlaybackEndSession(session);
        internal static short XVDS_Playback_Play(IDeviceApi api, int session) => api.WI_PlaybackPlay(session);
        internal static short XVDS_Playback_Pause(IDeviceApi api, int session) => api.WI_PlaybackPause(session);
        internal static short XVDS_Playback_Step(IDeviceApi api, int session, int position) => api.WI_PlaybackStep(session, position);
        internal static short XVDS_Playback_Stop(IDeviceApi api, int session) => api.WI_PlaybackStop(session);
        internal static short XVDS_Recording_GetBookmarkCount(IDeviceApi api, int session, ref short count)
        {
            short result = api.WI_PlaybackGetBookMarkCount(session, out short value);
            count = value;
            return result;
        }
        internal static short XVDS_Recording_GetBookmark(IDeviceApi api, int session, short index, ref short type, ref int timeStamp)
        {
            short result = api.WI_PlaybackGetBookMarkInfo(session, index, out short bookmarkType, out int time);
            type = bookmarkType;
            timeStamp = time;
            return result;
        }
    }
}
