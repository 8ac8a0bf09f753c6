using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using Timer = System.Timers.Timer;

#region XvdsApi Namespace
namespace Dorvodor.Xvds
{
    /// <summary>
    ///     Represents a single client recording session.
    /// </summary>
    public class XvdsRecordingSession : IXvdsRecordingSession, IDisposable
    {
        /// <summary>
        ///     This is used to firmly tie the <see cref="XvdsRecordingSession.AutoRecordingComplete" /> method to the delegate
        ///     so it is guaranteed to be passed to the unmanaged code.
        /// </summary>
        private static RecordingCompleteCallback _autoRecordingComplete;

        /// <summary>
        ///     Shared instance of the underlying XVDS recorder object.
        /// </summary>
        private readonly IDeviceApi _xvds;

        /// <summary>
        ///     The path to the final recording.
        /// </summary>
        private string _folderPath;

        /// <summary>
        ///     The session handle.
        /// </summary>
        private int _sessionID;

        #region Event handlers

        /// <summary>
        ///     Event that is triggered when a recording completes.
        /// </summary>
        private EventHandler _recordingComplete;

        /// <summary>
        ///     Event that is triggered when a recording is started or stopped.
        /// </summary>
        private EventHandler _recordingStatusChanged;

        #endregion

        /// <summary>
        ///     Creates a new recording session.
        /// </summary>
        /// <param name="xvds"></param>
        internal XvdsRecordingSession(IDeviceApi xvds)
        {
            _xvds = xvds;

            // The delegate field is static, so every session appends its handler to one shared
            // multicast delegate; a completion callback therefore runs AutoRecordingComplete on
            // every session not yet disposed, and each filters by its own session ID.
            _autoRecordingComplete += AutoRecordingComplete;
        }

        /// <summary>
        ///     Returns true if this session is currently recording.
        /// </summary>
        public bool Recording => _sessionID > 0;

        /// <summary>
        ///     Raised when a recording has completed.
        /// </summary>
        public event EventHandler RecordingComplete
        {
            add
            {
                EventHandler recordingComplete;

                var recordingCompleteOriginal = _recordingComplete;

                // Lock-free add: retry until the field still holds the delegate we combined from,
                // so concurrent subscribers cannot overwrite each other.
                do
                {
                    recordingComplete = recordingCompleteOriginal;

                    var recordingCompleteNew = (EventHandler)Delegate.Combine(recordingComplete, value);

                    recordingCompleteOriginal =
                        System.Threading.Interlocked.CompareExchange(ref _recordingComplete, recordingCompleteNew,
                            recordingComplete);
                } while (recordingCompleteOriginal != recordingComplete);
            }

            remove
            {
                EventHandler recordingComplete;

                var recordingCompleteOriginal = _recordingComplete;

                // Same compare-and-swap loop as add, using Delegate.Remove; removing a handler
                // that was never added leaves the list unchanged.
                do
                {
                    recordingComplete = recordingCompleteOriginal;

                    var recordingCompleteNew = (EventHandler)Delegate.Remove(recordingComplete, value);

                    recordingCompleteOriginal =
                        System.Threading.Interlocked.CompareExchange(ref _recordingComplete, recordingCompleteNew,
                            recordingComplete);
                } while (recordingCompleteOriginal != recordingComplete);
            }
        }
        
        /// <summary>
        ///     Raised when a recording is started or stopped.
        /// </summary>
        public event EventHandler RecordingStatusChanged
        {
            add
            {
                EventHandler recordingStatusChanged;

                var recordingStatusChangedOriginal = _recordingStatusChanged;

                do
                {
                    recordingStatusChanged = recordingStatusChangedOriginal;

                    var recordingStatusChangedNew = (EventHandler)Delegate.Combine(recordingStatusChanged, value);

                    recordingStatusChangedOriginal =
                        System.Threading.Interlocked.CompareExchange(ref _recordingStatusChanged,
                            recordingStatusChangedNew,
                            recordingStatusChanged);
                } while (recordingStatusChangedOriginal != recordingStatusChanged);
            }

            remove
            {
                EventHandler recordingStatusChanged;

                var recordingStatusChangedOriginal = _recordingStatusChanged;

                do
                {
                    recordingStatusChanged = recordingStatusChangedOriginal;

                    var recordingStatusChangedNew = (EventHandler)Delegate.Remove(recordingStatusChanged, value);

                    recordingStatusChangedOriginal =
                        System.Threading.Interlocked.CompareExchange(ref _recordingStatusChanged,
                            recordingStatusChangedNew,
                            recordingStatusChanged);
                } while (recordingStatusChangedOriginal != recordingStatusChanged);
            }
        }

        /// <summary>
        ///     Records a bookmark in the current recording.
        /// </summary>
        /// <param name="bookmarkType">Bookmark to record.</param>
        /// <exception cref="XvdsInvalidOperationException">Thrown if the method is not currently recording.</exception>
        /// <exception cref="XvdsAdapterException">Thrown if any XVDS API call results in an error</exception>
        public void RecordBookmark(BookmarkType bookmarkType)
        {
            // Bookmarks need a live session handle, so calling this while idle throws instead of
            // reaching the device.
            if (!Recording) throw Error.BookmarkNotRecording();

            // The bookmark type is narrowed to short for the device call.
            var result = NativeMethods.RecordBookmark(_xvds, _sessionID, (short)bookmarkType);

            if (result != 0)
                throw Error.CannotRecordBookmark(result);
        }

        /// <summary>
        ///     Starts recording with the specified trigger and recording lengths.
        /// </summary>
        /// <param name="path">Path to save recording to.</param>
        /// <param name="recordingLength">  
        ///     The recording length in seconds. The XVDS will record a minimum of 
        ///     Pre-Trigger + Record Length + Post Trigger.  
        /// </param>
        /// <remarks>
        ///     This method starts recording based on the default trigger preference.
        /// </remarks>
        /// <exception cref="XvdsArgumentException">Thrown if an argument is incorrect.</exception>
        /// <exception cref="XvdsAdapterException">Thrown if any XVDS API call results in an error.</exception>
        public void Start(string path, int recordingLength) { Start(path, 0, recordingLength); }

        /// <summary>
        ///     Starts recording with the specified trigger and recording lengths.
        /// </summary>
        /// <param name="path">Path to save recording to.</param>
        /// <param name="trigger">Type of trigger to use.</param>
        /// <param name="recordingLength">  
        ///     The recording length in seconds. The XVDS will record a minimum of 
        ///     Pre-Trigger + Record Length + Post Trigger.  
        /// </param>
        /// <exception cref="XvdsArgumentException">Thrown if an argument is incorrect.</exception>
        /// <exception cref="XvdsAdapterException">Thrown if any XVDS API call results in an error.</exception>
        public void Start(string path, short trigger, int recordingLength)
        {
            // A null or empty path is rejected before any device call, so no auto recording is
            // armed for a session with nowhere to save.
            if (string.IsNullOrEmpty(path))
                throw Error.CannotStartRecording();

            // A recording already in progress is stopped and its files retrieved first.
            if (Recording) Stop();

            // The folder is stored before the device calls; if a later call throws, the path stays
            // set even though no session was created.
            _folderPath = path;

            // The static delegate is handed to native code before the session exists, so a
            // completion arriving before CreateRecordingSessionEx sets _sessionID is compared
            // against the old value and ignored.
            var result = NativeMethods.StartAutoRecordingEx(_xvds, _autoRecordingComplete);

            // Each native call returns zero on success; any other code becomes an exception naming
            // the call and the code, and later steps are skipped.
            if (result != 0)
                throw Error.AdapterError(result,
                    $"{nameof(NativeMethods.StartAutoRecordingEx)} - {result}");

            // _sessionID is written through ref; any positive value makes Recording true, so a
            // zero or negative handle leaves the session looking idle.
            result = NativeMethods.CreateRecordingSessionEx(_xvds, trigger, recordingLength, ref _sessionID);

            if (result != 0)
                throw Error.AdapterError(result,
                    $"{nameof(NativeMethods.CreateRecordingSessionEx)} - {result}");

            result = NativeMethods.SetRecordingTime(_xvds, _sessionID, XvdsTime.CurrentTime, false);

            if (result != 0)
                throw Error.AdapterError(result,
                    $"{nameof(NativeMethods.SetRecordingTime)} - {result}");

            // Listeners are told about the start only after all three calls succeed.
            OnRecordingStatusChanged(EventArgs.Empty);
        }

        /// <summary>
        ///     Stops the current recording.
        /// </summary>
        /// <exception cref="XvdsAdapterException">Thrown if any XVDS API call results in an error.</exception>
        public void Stop()
        {
            // Stopping while idle is a no-op, which lets Dispose call Stop unconditionally.
            if (!Recording) return;

            var result = NativeMethods.StopRecording(_xvds, _sessionID);

            if (result != 0)
                throw Error.AdapterError(result, $"{nameof(NativeMethods.StopRecording)} - {result}");

            // Files are fetched only after the recording stops, and the target folder is created
            // first because GetRecordingFiles writes into it.
            var dirInfo = IOMethods.CreateDirectoryInfo(_folderPath);

            if (!dirInfo.Exists)
                // Create the required dir path if it is missing.
                IOMethods.CreateDirectory(dirInfo);

            result = NativeMethods.GetRecordingFiles(_xvds, _sessionID, _folderPath);

            if (result != 0)
                throw Error.AdapterError(result, $"{nameof(NativeMethods.GetRecordingFiles)} - {result}");

            // Auto recording is disarmed last; if any earlier step throws, _sessionID stays set,
            // Recording stays true and Stop can be called again.
            result = NativeMethods.StopAutoRecording(_xvds);

            if (result != 0)
                throw Error.AdapterError(result, $"{nameof(NativeMethods.StopAutoRecording)} - {result}");

            // Clearing the ID ends Recording and makes later completion callbacks for this session
            // fail the ID check.
            _folderPath = null;

            _sessionID = 0;

            // Listeners see the status change only after the state has been reset.
            OnRecordingStatusChanged(EventArgs.Empty);
        }

        /// <summary>
        ///     Fires the <see cref="RecordingComplete" /> event.
        /// </summary>
        private void AutoRecordingComplete(int sessionID)
        {
            // Only callbacks for this session's current handle raise RecordingComplete; this runs
            // on whatever thread the native code uses.
            if (_sessionID == sessionID)
                OnRecordingComplete(EventArgs.Empty);
        }

        /// <summary>
        ///     Fires the <see cref="RecordingComplete" /> event.
        /// </summary>
        private void OnRecordingComplete(EventArgs e) { _recordingComplete?.Invoke(this, e); }

        /// <summary>
        ///     Fires the <see cref="RecordingStatusChanged" /> event.
        /// </summary>
        private void OnRecordingStatusChanged(EventArgs e) { _recordingStatusChanged?.Invoke(this, e); }

        #region IXvdsRecordingSessionActivity Implementation

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            // Stop can throw device errors, so Dispose may throw after the finalizer has been
            // suppressed.
            GC.SuppressFinalize(this);
            try
            {
                Stop();
            }
            finally
            {
                _autoRecordingComplete -= AutoRecordingComplete;
            }
        }

        #endregion
    }
}
#endregion
