using System;
using System.Collections.Generic;
using System.Timers;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;
using Dorvodor.Vehicle;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Holds recording state: elapsed seconds, the datapoints to record and why recording started,
    /// with events for start, stop and time changes.
    /// </summary>
    public class RecordingService : IRecordingService
    {
        #region Attributes
        private readonly SnapshotRecorder snapshotRecorder;

        private readonly IXvdsClient xvdsClient;

        private readonly IModuleService moduleService;

        private readonly IDatapointService datapointService;

        private Timer timerTicker;

        private int? elapsedSeconds;

        private EventHandler elapsedTimeChanged;

        private EventHandler recordingStarted;

        private EventHandler recordingStopped;

        /// <summary>
        /// Null means use the datapoint service's list; see Datapoints.
        /// </summary>
        private IList<IXvdsDatapoint> datapoints;

        private StartRecordingReason startRecordingReason;
        #endregion

        #region Properties
        public IList<IXvdsDatapoint> Datapoints
        {
            get
            {
                // Falls back to the shared datapoint list until a list is assigned here; assigning
                // null restores the fallback.
                return datapoints ?? datapointService.Datapoints;
            }

            set
            {
                datapoints = value;
            }
        }

        public int ElapsedTime
        {
            get
            {
                // Reports 0 when no count has been set, so callers never see null.
                return elapsedSeconds == null ? 0 : (int)elapsedSeconds;
            }
        }

        public bool IsRecording
        {
            get
            {
                // Reflects the recorder's own state rather than a separate flag, so it cannot
                // drift from the recorder.
                return snapshotRecorder.IsRecording;
            }
        }

        public StartRecordingReason StartRecordingReason
        {
            get
            {
                return startRecordingReason;
            }
            set
            {
                startRecordingReason = value;
            }
        }
        #endregion

        #region Events
        public event EventHandler ElapsedTimeChanged
        {
            add
            {
                elapsedTimeChanged += value;
            }

            remove
            {
                elapsedTimeChanged -= value;
            }
        }

        public event EventHandler RecordingStarted
        {
            add
            {
                recordingStarted += value;
            }

            remove
            {
                recordingStarted -= value;
            }
        }

        public event EventHandler RecordingStopped
        {
            add
            {
                recordingStopped += value;
            }

            remove
            {
                recordingStopped -= value;
            }
        }
        #endregion
    }
}
