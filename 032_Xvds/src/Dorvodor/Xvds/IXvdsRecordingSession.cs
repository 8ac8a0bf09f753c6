namespace Dorvodor.Xvds
{
    using System;

    /// <summary>
    /// Provides access to XVDS recording sessions initiated through the <see cref="IXvdsPlugin"/>.
    /// </summary>
    public interface IXvdsRecordingSession : IDisposable
    {
        #region Events
        /// <summary>
        /// Notifies the client that the recording session has completed its recording interval.
        /// </summary>
        event EventHandler RecordingComplete;
        /// <summary>
        /// Notifies the client the status of the recording session is changing.
        /// </summary>
        event EventHandler RecordingStatusChanged;
        #endregion
        #region Properties
        /// <summary>
        /// Gets a value indicating whether or not this recording session is currently recording data.
        /// </summary>
        bool Recording { get; }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adds a new <see cref="BookmarkType"/> entry at the current point in the recording session.
        /// </summary>
        void RecordBookmark(BookmarkType bookmarkType);
        /// <summary>
        /// Starts the recording session, capturing data for the specified length of time.
        /// </summary>
        /// <param name="path">The path to which captured data will be saved.</param>
        /// <param name="recordingLength">The length of the recording in seconds.</param>
        void Start(string path, int recordingLength);
        /// <summary>
        /// The trigger is a short value passed alongside the length; it carries the same
        /// seconds-based recordingLength as the two-argument overload.
        /// </summary>
        void Start(string path, short trigger, int recordingLength);
        /// <summary>
        /// Stops a recording in progress.
        /// </summary>
        void Stop();
        #endregion
    }
}
