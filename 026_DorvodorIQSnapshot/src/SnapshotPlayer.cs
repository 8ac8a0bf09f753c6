using System;
using System.Threading;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class allows playback of a Snapshot, firing events for data as it passes in the recording.
    /// </summary>
    public class SnapshotPlayer : IDisposable
    {
        private SnapshotReader reader;
        private Timer timer;
        private int startTimestamp;
        private int currentTimestamp;
        private int previousTimestamp;
        private int bookmarkIndex;
        private int faultIndex;
        private int parameterIndex;
        private SnapshotPlayerState state;

        #region Constructors

        /// <summary>
        /// Instantiate a <see cref="SnapshotPlayer"/> from file path to a snapshot recording.
        /// </summary>
        /// <param name="path">Full path to the recording to be played back.</param>
        public SnapshotPlayer(string path)
        {
            this.reader = new SnapshotReader();
            this.reader.Load(path);
            this.state = SnapshotPlayerState.Stopped;
            this.timer = new Timer(TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Instantiate a <see cref="SnapshotPlayer"/> from an already loaded snapshot recording, from a <see cref="SnapshotReader"/>.
        /// </summary>
        /// <param name="reader">Snapshot recorording to be played back.</param>
        public SnapshotPlayer(SnapshotReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (string.IsNullOrEmpty(reader.RecordingName))
            {
                throw new ArgumentException("A recording must be loaded");
            }

            this.reader = reader;
            this.state = SnapshotPlayerState.Stopped;
            this.timer = new Timer(TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the state of the player changes.
        /// </summary>
        public event EventHandler PlaybackStateChanged;

        /// <summary>
        /// Event raised when a bookmark is processed.
        /// </summary>
        public event SnapshotBookmarkReceivedEventHandler SnapshotBookmarkReceived;

        /// <summary>
        /// Event raised when a fault is processed.
        /// </summary>
        public event SnapshotFaultReceivedEventHandler SnapshotFaultReceived;

        /// <summary>
        /// Event raised when a parameter is processed.
        /// </summary>
        public event SnapshotParameterReceivedEventHandler SnapshotParameterReceived;

        #endregion

        #region Public Properties

        /// <summary>
        /// Static time of the snapshot recording during its playback.
        /// </summary>
        public int CurrentTimestamp
        {
            get
            {
                return this.currentTimestamp;
            }
            set
            {
                this.timer.Change(Timeout.Infinite, Timeout.Infinite);
                this.previousTimestamp = value;
                this.AdjustIndicesToNewCurrentTime();
                if (this.PlaybackState == SnapshotPlayerState.Playing) // a seek while playing goes on from the new time
                    this.RestartTimer();
            }
        }

        /// <summary>
        /// State of playback for the player.
        /// </summary>
        public SnapshotPlayerState PlaybackState
        {
            get
            {
                return this.state;
            }
            private set
            {
                if (this.state != value)
                {
                    this.state = value;

                    if (this.PlaybackStateChanged != null)
                    {
                        this.PlaybackStateChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool EndOfRecording
        {
            get
            {
                return this.bookmarkIndex == this.reader.Bookmarks.Count && this.faultIndex == this.reader.Faults.Count && this.parameterIndex == this.reader.Parameters.Count;
            }
        }
        #endregion

        /// <summary>
        /// Pause the playback of the snapshot recording.
        /// </summary>
        public void Pause()
        {
            if (this.PlaybackState == SnapshotPlayerState.Playing)
            {
                this.PlaybackState = SnapshotPlayerState.Paused;
                this.timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Start the playback of the snapshot recording from the beginning.
        /// </summary>
        public void Start()
        {
            if (this.PlaybackState == SnapshotPlayerState.Stopped)
            {
                this.startTimestamp = this.GetStartTimestamp();
                this.currentTimestamp = this.startTimestamp;
                this.previousTimestamp = this.startTimestamp;
                this.bookmarkIndex = 0;
                this.faultIndex = 0;
                this.parameterIndex = 0;
            }

            this.PlaybackState = SnapshotPlayerState.Playing;
            this.timer.Change(0, Timeout.Infinite);
        }

        /// <summary>
        /// Start the playback of the snapshot recording at a given timestamp.
        /// </summary>
        /// <param name="timestamp">Relative recording time to start the playback.</param>
        public void Start(int timestamp)
        {
            if (this.PlaybackState == SnapshotPlayerState.Stopped)
            {
                this.CurrentTimestamp = timestamp;
                this.PlaybackState = SnapshotPlayerState.Playing;
                this.RestartTimer();
            }
        }

        /// <summary>
        /// Stop the current playback of the snapshot recording.
        /// </summary>
        public void Stop()
        {
            if (this.PlaybackState != SnapshotPlayerState.Stopped)
            {
                this.PlaybackState = SnapshotPlayerState.Stopped;
                this.timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Resume the playback of the snapshot recording.
        /// </summary>
        public void Resume()
        {
            if (this.PlaybackState == SnapshotPlayerState.Paused)
            {
                this.PlaybackState = SnapshotPlayerState.Playing;
                this.RestartTimer();
            }
        }

        private int GetStartTimestamp()
        {
            int startTimestamp = int.MaxValue;

            if (this.reader.Bookmarks.Count > 0 && this.reader.Bookmarks[0].Timestamp < startTimestamp)
            {
                startTimestamp = this.reader.Bookmarks[0].Timestamp;
            }

            if (this.reader.Faults.Count > 0 && this.reader.Faults[0].Timestamp < startTimestamp)
            {
                startTimestamp = this.reader.Faults[0].Timestamp;
            }

            if (this.reader.Parameters.Count > 0 && this.reader.Parameters[0].Timestamp < startTimestamp)
            {
                startTimestamp = this.reader.Parameters[0].Timestamp;
            }

            return startTimestamp;
        }

        /// <summary>
        /// The SnapshotPlayer processes the SnapshotReader lists (Bookmark, Fault, Parameter), looking for entries that have matching timestamps to the current playback timestamp, then fires events.
        /// It then calculates the next match to find and sets the timer to go off then.
        /// </summary>
        private void TimerCallback(Object state)
        {
            int workTickCount = Environment.TickCount;
            int deltaTimestamp = Int32.MaxValue;

            //Process bookmarks first.
            int i;
            SnapshotBookmark bookmark;
            for (i = bookmarkIndex; i < reader.Bookmarks.Count; i++)
            {
                bookmark = reader.Bookmarks[i];
                if (bookmark.Timestamp == currentTimestamp)
                {
                    bookmarkIndex = i + 1;
                    if (this.SnapshotBookmarkReceived != null)
                        this.SnapshotBookmarkReceived(this, new SnapshotBookmarkReceivedEventArgs(bookmark));
                }
                else
                {
                    deltaTimestamp = Math.Min(deltaTimestamp, bookmark.Timestamp);
                    bookmarkIndex = i;
                    break;
                }
            }

            //Process faults next.
            int j;
            SnapshotFault fault;
            for (j = faultIndex; j < reader.Faults.Count; j++)
            {
                fault = reader.Faults[j];
                if (fault.Timestamp == currentTimestamp)
                {
                    faultIndex = j + 1;
                    if (this.SnapshotFaultReceived != null)
                        this.SnapshotFaultReceived(this, new SnapshotFaultReceivedEventArgs(fault));
                }
                else
                {
                    deltaTimestamp = Math.Min(deltaTimestamp, fault.Timestamp);
                    faultIndex = j;
                    break;
                }
            }

            //Process parameters last.
            int k;
            SnapshotParameter parameter;
            for (k = parameterIndex; k < reader.Parameters.Count; k++)
            {
                parameter = reader.Parameters[k];
                if (parameter.Timestamp == currentTimestamp)
                {
                    parameterIndex = k + 1;
                    if (this.SnapshotParameterReceived != null)
                        this.SnapshotParameterReceived(this, new SnapshotParameterReceivedEventArgs(parameter));
                }
                else
                {
                    deltaTimestamp = Math.Min(deltaTimestamp, parameter.Timestamp);
                    parameterIndex = k;
                    break;
                }
            }

            //EndOfRecording is true when all bookmarks, faults, and parameters are exhausted.
            if (EndOfRecording)
            {
                Stop();
                return;
            }

            //Subtract the number of milliseconds spent processing in this callback
            //from the number of milliseconds until the next thing needs to be processed.
            int deltaTimestampMilliseconds = deltaTimestamp - currentTimestamp;
            previousTimestamp = currentTimestamp;
            currentTimestamp = deltaTimestamp;
            int workTicks = Environment.TickCount - workTickCount;
            deltaTimestampMilliseconds = Math.Max(deltaTimestampMilliseconds - workTicks, 0);
            if (this.PlaybackState == SnapshotPlayerState.Playing) // a pause or stop during this callback holds
                timer.Change(deltaTimestampMilliseconds, Timeout.Infinite);
        }

        private void RestartTimer()
        {
            int deltaTimestamp = this.currentTimestamp - this.previousTimestamp;
            this.timer.Change(deltaTimestamp, Timeout.Infinite);
        }

        private void AdjustIndicesToNewCurrentTime()
        {
            int deltaTimestamp = Int32.MaxValue;

            this.bookmarkIndex = Math.Max(0, this.reader.Bookmarks.Count);
            for (int i = 0; i < this.reader.Bookmarks.Count; i++)
            {
                SnapshotBookmark bookmark = this.reader.Bookmarks[i];
                if (bookmark.Timestamp > this.previousTimestamp)
                {
                    this.bookmarkIndex = i;
                    deltaTimestamp = Math.Min(deltaTimestamp, bookmark.Timestamp);
                    break;
                }
            }

            this.faultIndex = Math.Max(0, this.reader.Faults.Count);
            for (int i = 0; i < this.reader.Faults.Count; i++)
            {
                SnapshotFault fault = this.reader.Faults[i];
                if (fault.Timestamp > this.previousTimestamp)
                {
                    this.faultIndex = i;
                    deltaTimestamp = Math.Min(deltaTimestamp, fault.Timestamp);
                    break;
                }
            }

            this.parameterIndex = Math.Max(0, this.reader.Parameters.Count);
            for (int i = 0; i < this.reader.Parameters.Count; i++)
            {
                SnapshotParameter parameter = this.reader.Parameters[i];
                if (parameter.Timestamp > this.previousTimestamp)
                {
                    this.parameterIndex = i;
                    deltaTimestamp = Math.Min(deltaTimestamp, parameter.Timestamp);
                    break;
                }
            }

            this.currentTimestamp = deltaTimestamp;
        }

        #region IDisposable Members

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            timer.Dispose();
        }

        #endregion
    }
}
