using Dorvodor.Xvds;
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Used for recording vehicle data on the current datapoints page.
    /// </summary>
    public interface IRecordingService
    {
        /// <summary>
        /// Fires when the elapsed time changes.
        /// </summary>
        event EventHandler ElapsedTimeChanged;

        /// <summary>
        /// Fires when recording begins.
        /// </summary>
        event EventHandler RecordingStarted;

        /// <summary>
        /// Fires when recording ends.
        /// </summary>
        event EventHandler RecordingStopped;

        /// <summary>
        /// Gets or sets the datapoints to be recorded.
        /// </summary>
        IList<IXvdsDatapoint> Datapoints { get; set; }

        /// <summary>
        /// Gets the time that has elapsed since recording began.
        /// </summary>
        int ElapsedTime { get; }

        /// <summary>
        /// Gets a value indicating whether data is being recorded.
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Gets the file name to use for the recording.
        /// </summary>
        string GetRecordingFileName();

        /// <summary>
        /// Starts recording data.
        /// </summary>
        void StartRecording();

        /// <summary>
        /// Starts recording data for the specific list of datapoints.
        /// </summary>
        /// <param name="datapoints">The datapoints to record.</param>
        void StartRecording(IList<IXvdsDatapoint> datapoints);

        /// <summary>
        /// Stops recording data.
        /// </summary>
        void StopRecording();
    }
}
