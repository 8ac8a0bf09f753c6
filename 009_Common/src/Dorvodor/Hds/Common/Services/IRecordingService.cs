using System;
using System.Collections.Generic;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common.Services
{
    /// <summary>
    /// Exposes methods for recording data from xVDS modules
    /// and playing it back through a plugin.
    /// </summary>
    public interface IRecordingService
    {
        /// <summary>
        /// Occurs after the recording timer has elapsed a second period.
        /// </summary>
	    event EventHandler ElapsedTimeChanged;

        /// <summary>
        /// Occurs when a recording is started.
        /// </summary>
	    event EventHandler RecordingStarted;

        /// <summary>
        /// Occurs when a recording is stopped.
        /// </summary>
	    event EventHandler RecordingStopped;

        /// <summary>
        /// Gets or sets a list of datapoints belonging to the 
        /// current xVDS module selected by the user.
        /// <para/>
        /// This allows a plugin to be notified of the arrival 
        /// of data for datapoints within this list.
        /// Users can manually select datapoints to record
        /// by selecting stars next to the datapoint in
        /// the Customized Recording 
        /// UI or they can select datapoints using the
        /// "Select All" button in that view to add all
        /// datapoints available in the module view.
        /// </summary>
        IList<IXvdsDatapoint> Datapoints { get; set; }

        /// <summary>
        /// Gets or sets a value describing the Reason this
        /// recording was started, either due to a test or
        /// due to the user's choice
        /// </summary>
        StartRecordingReason StartRecordingReason { get; set; }

        /// <summary>
        /// Gets the elapsed time of the recording in seconds.
        /// </summary>
        /// <returns>The elapsed time in seconds.</returns>
        int ElapsedTime { get; }

        /// <summary>
        /// Gets a value indicating whether the service is recording data.
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Gets a string identifying the file being used to record or play
        /// real time data. May be null if there is no real time data being
        /// recorded at the moment.
        /// </summary>
        /// <returns>Name of the file being used to record or playback real time data.</returns>
        string GetRecordingFileName();

        /// <summary>
        /// Starts a real time data recording.
        /// </summary>
        /// <param name="reason">
        /// Reason this recording was started.
        /// User requested or started due to a test.
        /// </param>
        /// <param name="datapoints">
        /// A specific set of datapoints to record to the 
        /// recording file
        /// <para/>
        /// if nothing is specified, then the datapoints
        /// supplied in the datapoints properties of the 
        /// service shall be recorded to file.
        /// </param>
        void StartRecording(StartRecordingReason reason = StartRecordingReason.User, IList<IXvdsDatapoint> datapoints = null);

        /// <summary>
        /// Stops a real time data recording in progress.
        /// </summary>
        void StopRecording();
    }
}
