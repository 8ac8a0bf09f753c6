namespace Dorvodor.Hds.Shell.Services {
    using System;
    using System.Collections.Generic;
    using System.Timers;
    using Dorvodor.Hds.Shell.Entities;
    using Dorvodor.IQ.Snapshot;

    public class PlaybackService : IPlaybackService {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so tick handlers cannot
        /// assume the UI thread.
        /// </summary>
        readonly Timer _playbackTimer;

        SnapshotReader _snapshotReader;
        SnapshotPlayer _snapshotPlayer;

        /// <summary>
        /// Start and end mark the snapshot's time range; the resume field keeps the point to
        /// continue from after a pause.
        /// </summary>
        int _startTimestamp;
        int _endTimestamp;
        int _resumeTimestamp;

        EventHandler _playbackStateChangedHandler;
        EventHandler<SnapshotFaultReceivedEventArgs> _faultReceivedHandler;
        EventHandler<List<SnapshotFault>> _faultsReceivedDueToTimestampChangedHandler;
        EventHandler<List<SnapshotParameter>> _parameterReceivedDueToTimestampChangedHandler;
        EventHandler<SnapshotBookmarkReceivedEventArgs> _bookmarkReceivedHandler;
        EventHandler<SnapshotParameterReceivedEventArgs> _parameterReceivedHandler;
        EventHandler<PlaybackTimerEventArgs> _playbackTimerTickHandler;
        EventHandler _playbackStartedHandler;

        /// <summary>
        /// Every event keeps its subscribers in a private delegate field, and playback code must
        /// invoke that field. Raising one with no subscribers means a null check on the field.
        /// </summary>
        public event EventHandler PlaybackStateChanged {
            add { _playbackStateChangedHandler += value; }
            remove { _playbackStateChangedHandler -= value; }
        }

        public event EventHandler<SnapshotFaultReceivedEventArgs> FaultReceived {
            add { _faultReceivedHandler += value; }
            remove { _faultReceivedHandler -= value; }
        }

        /// <summary>
        /// Raised with whole lists after a seek, unlike FaultReceived and ParameterReceived, which
        /// carry single items during normal playback.
        /// </summary>
        public event EventHandler<List<SnapshotFault>> FaultsReceivedDueToTimestampChanged {
            add { _faultsReceivedDueToTimestampChangedHandler += value; }
            remove { _faultsReceivedDueToTimestampChangedHandler -= value; }
        }

        public event EventHandler<List<SnapshotParameter>> ParameterReceivedDueToTimestampChanged {
            add { _parameterReceivedDueToTimestampChangedHandler += value; }
            remove { _parameterReceivedDueToTimestampChangedHandler -= value; }
        }

        public event EventHandler<SnapshotBookmarkReceivedEventArgs> BookmarkReceived {
            add { _bookmarkReceivedHandler += value; }
            remove { _bookmarkReceivedHandler -= value; }
        }

        public event EventHandler<SnapshotParameterReceivedEventArgs> ParameterReceived {
            add { _parameterReceivedHandler += value; }
            remove { _parameterReceivedHandler -= value; }
        }

        public event EventHandler<PlaybackTimerEventArgs> PlaybackTimerTick {
            add { _playbackTimerTickHandler += value; }
            remove { _playbackTimerTickHandler -= value; }
        }

        public event EventHandler PlaybackStarted {
            add { _playbackStartedHandler += value; }
            remove { _playbackStartedHandler -= value; }
        }

        public bool IsPlaying { get; }
        public bool IsPaused { get; }
        public bool IsStopped { get; }

        public int StartTimestamp { get { return _startTimestamp; } }
        public int EndTimestamp { get { return _endTimestamp; } }
        /// <summary>
        /// Separate from the resume field; this property is the one exposed to callers.
        /// </summary>
        public int CurrentTimestamp { get; private set; }

        /// <summary>
        /// These lists come straight from the snapshot reader and throw NullReferenceException
        /// until a snapshot is loaded. Callers get the reader's own list, not a copy.
        /// </summary>
        public List<SnapshotBookmark> Bookmarks {
            get { return _snapshotReader.Bookmarks; }
        }

        public List<SnapshotFault> Faults {
            get {
                return _snapshotReader.Faults;
            }
        }

        public List<SnapshotParameter> Parameters {
            get { return _snapshotReader.Parameters; }
        }

        public List<SnapshotModule> Modules {
            get { return _snapshotReader.Modules; }
        }


        public int ResumeTimestamp { get; private set; }
    }
}
