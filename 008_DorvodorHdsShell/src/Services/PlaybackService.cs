/*
 * Plays back a recorded snapshot file and republishes its events. Start loads the file with a
 * SnapshotReader, wraps it in a SnapshotPlayer whose fault, parameter, bookmark and state events
 * are forwarded as this service's own, and starts a one-second timer that reports elapsed time and
 * stops at the end of the recording. Pause, Resume, Restart and ChangeCurrentTimestamp steer the
 * player and keep CurrentTimestamp and the resume point in step. The queries answer from the
 * loaded reader's lists, so most members need Start to have run; calling Start again replaces the
 * reader and the player.
 */
namespace Dorvodor.Hds.Shell.Services {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Timers;
    using Dorvodor.Hds.Shell.Entities;
    using Dorvodor.Hds.Shell.Models;
    using Dorvodor.IQ.Snapshot;

    public class PlaybackService : IPlaybackService {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so tick handlers, and the
        /// Stop at the end of the recording, run off the caller's thread.
        /// </summary>
        readonly Timer _playbackTimer;

        SnapshotReader _snapshotReader;
        SnapshotPlayer _snapshotPlayer;

        int _startTimestamp;
        /// <summary>
        /// The start plus the recording length. ChangeCurrentTimestamp clamps every move to the
        /// range from _startTimestamp to this value.
        /// </summary>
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

        public event EventHandler PlaybackStateChanged {
            add { _playbackStateChangedHandler += value; }
            remove { _playbackStateChangedHandler -= value; }
        }

        public event EventHandler<SnapshotFaultReceivedEventArgs> FaultReceived {
            add { _faultReceivedHandler += value; }
            remove { _faultReceivedHandler -= value; }
        }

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

        public Models.VehicleHistoryModel VehicleHistoryRecord { get; set; }

        public bool IsPlaying => _snapshotPlayer?.PlaybackState == SnapshotPlayerState.Playing;
        public bool IsPaused => _snapshotPlayer?.PlaybackState == SnapshotPlayerState.Paused;
        /// <summary>
        /// True before any Start, when there is no player yet.
        /// </summary>
        public bool IsStopped => _snapshotPlayer == null || _snapshotPlayer.PlaybackState == SnapshotPlayerState.Stopped;

        public int StartTimestamp { get { return _startTimestamp; } }
        public int EndTimestamp { get { return _endTimestamp; } }
        public int CurrentTimestamp { get; private set; }

        /// <summary>
        /// Read straight from the reader, which is null until Start; reading this and the following
        /// lists before Start throws NullReferenceException.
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


        /// <summary>
        /// Public copy of the resume point. Pause and ChangeCurrentTimestamp write it together with
        /// _resumeTimestamp, while Start and Restart leave it as it was.
        /// </summary>
        public int ResumeTimestamp { get; private set; }

        public PlaybackService() {
            _playbackTimer = new Timer(1000);
            // Each second, this copies the player's time and reports the elapsed milliseconds
            // since the start; a player at start + 5000 reports 5000. Once the player reports the
            // end of the recording, playback stops.
            _playbackTimer.Elapsed += (s, e) => {
                CurrentTimestamp = _snapshotPlayer.CurrentTimestamp;
                _playbackTimerTickHandler?.Invoke(this, new PlaybackTimerEventArgs(CurrentTimestamp - _startTimestamp));
                if (_snapshotPlayer.EndOfRecording) {
                    Stop();
                }
            };
        }

        /// <summary>
        /// Loads the recording and plays it from its start.
        /// </summary>
        public void Start(string recordingFile) {
            // Halts the timer and any earlier player first, so the previous player stops sending
            // before it is replaced.
            Stop();
            _snapshotReader = new SnapshotReader();
            _snapshotReader.Load(recordingFile);
            _snapshotPlayer = new SnapshotPlayer(_snapshotReader);
            _snapshotPlayer.PlaybackStateChanged += (s, e) => _playbackStateChangedHandler?.Invoke(this, EventArgs.Empty);
            // Fault events also move CurrentTimestamp to the fault's time, so time can advance
            // between timer ticks.
            _snapshotPlayer.SnapshotFaultReceived += (s, e) => { CurrentTimestamp = e.Fault.Timestamp; _faultReceivedHandler?.Invoke(this, e); };
            _snapshotPlayer.SnapshotParameterReceived += (s, e) => _parameterReceivedHandler?.Invoke(this, e);
            _snapshotPlayer.SnapshotBookmarkReceived += (s, e) => _bookmarkReceivedHandler?.Invoke(this, e);
            _startTimestamp = _snapshotReader.StartTimestamp;
            _endTimestamp = _startTimestamp + _snapshotReader.RecordingLength;
            _resumeTimestamp = _startTimestamp;
            CurrentTimestamp = _startTimestamp;
            _snapshotPlayer.Start();
            _playbackTimer.Start();
            _playbackStartedHandler?.Invoke(this, EventArgs.Empty);
            // Passes the recorded datapoints to the callback set by
            // SetOpenSnapshotCommandSnapshotLoadedCommand, if one has been set.
            _snapshotLoaded?.Invoke(GetRecordedDatapoints());
        }

        public void Stop() {
            // The reader and player stay in place, so the lists and queries still answer after
            // stopping. With no player, only the timer is halted.
            _playbackTimer.Stop();
            _snapshotPlayer?.Stop();
        }

        /// <summary>
        /// Needs a started player. Example: if the player's next entry is at 12000, then
        /// CurrentTimestamp, ResumeTimestamp and the resume point all become 11999.
        /// </summary>
        public void Pause() {
            _snapshotPlayer.Pause();
            _playbackTimer.Stop();
            // The player's time is that of the entry it sends next: everything before it has been played.
            ResumeTimestamp = _resumeTimestamp = CurrentTimestamp = _snapshotPlayer.CurrentTimestamp - 1;
        }

        public void Resume() {
            // Puts the player back at the time that Pause or ChangeCurrentTimestamp last stored,
            // then resumes it.
            _snapshotPlayer.CurrentTimestamp = _resumeTimestamp;
            _snapshotPlayer.Resume();
            _playbackTimer.Start();
        }

        public void Restart() {
            // Replays from the first timestamp without reloading the file; the resume point is not
            // reset.
            _snapshotPlayer.Stop();
            CurrentTimestamp = _startTimestamp;
            _snapshotPlayer.Start(_startTimestamp);
            _playbackTimer.Start();
        }

        /// <summary>
        /// Moves playback by the change (ms), within the recording, and sends the faults and parameters standing at the new time.
        /// </summary>
        public void ChangeCurrentTimestamp(int timestampChange) {
            // Example: with a start of 1000, an end of 61000 and a current time of 60000, a change
            // of +5000 gives 61000, and a change of -70000 gives 1000.
            int timestamp = Math.Max(_startTimestamp, Math.Min(_endTimestamp, CurrentTimestamp + timestampChange));
            bool playing = IsPlaying;
            // A playing player is paused around the move and resumed afterward. A paused or
            // stopped player is left in its state.
            if (playing) {
                _snapshotPlayer.Pause();
            }

            _snapshotPlayer.CurrentTimestamp = timestamp;
            CurrentTimestamp = ResumeTimestamp = _resumeTimestamp = timestamp;
            _faultsReceivedDueToTimestampChangedHandler?.Invoke(this, GetFaults(timestamp));
            // Sends, for each parameter the reader knows, its last value at or before the new
            // time. Parameters with no value yet are dropped.
            _parameterReceivedDueToTimestampChangedHandler?.Invoke(this, _snapshotReader.ParameterDetails.Select(d => GetParameter(d, timestamp)).Where(p => p != null).ToList());
            if (playing) {
                _snapshotPlayer.Resume();
            }
        }

        public List<SnapshotFault> GetFaults(int timestamp) {
            // Keeps the faults at or before the time and returns one per distinct combination of
            // module, ID type, ID, FMI, FTB and description, taking the last in list order. For
            // example, the same code listed at 100 and then at 500, queried at 600, gives the
            // entry at 500.
            return Faults.Where(f => f.Timestamp <= timestamp).GroupBy(f => new { f.Module, f.IdType, f.Id, f.Fmi, f.Ftb, f.Description }).Select(g => g.Last()).ToList();
        }

        /// <summary>
        /// The parameter's last value at or before the time.
        /// </summary>
        public SnapshotParameter GetParameter(SnapshotParameterDetail parameterDetail, int timestamp) {
            // Matches both the parameter ID and the module ID. Returns the last match in list
            // order, or null if the parameter has not occurred by then.
            return Parameters.LastOrDefault(p => p.ParameterDetail.Id == parameterDetail.Id && p.ParameterDetail.Module.Id == parameterDetail.Module.Id && p.Timestamp <= timestamp);
        }

        public List<SnapshotFault> GetSnapshotFaults() {
            // Returns null, not an empty list, when no recording is loaded.
            return _snapshotReader == null ? null : GetFaults(CurrentTimestamp);
        }

        Action<object> _snapshotLoaded;

        public SnapshotParameter GetSnapshotParameter(int id) {
            // First throws if no parameter detail has this ID. When nothing is recorded yet at the
            // current time, the parameter's first recorded value is returned instead, which can
            // also be null.
            var detail = _snapshotReader.ParameterDetails.First(d => d.Id == id);
            return GetParameter(detail, CurrentTimestamp) ?? Parameters.FirstOrDefault(p => p.ParameterDetail == detail);
        }

        public List<SnapshotParameter> GetSnapshotParameters() {
            // One entry per parameter detail, holding its first recorded value; details that were
            // never recorded are skipped. With no reader, the result is null.
            return _snapshotReader?.ParameterDetails.Select(d => Parameters.FirstOrDefault(p => p.ParameterDetail == d)).Where(p => p != null).ToList();
        }

        public double GetMean(PlaybackDatapointModel datapoint, int startFrame, int endFrame) {
            // Frames are indices into Parameters. For example, startFrame 10 and endFrame 20
            // examine entries 10 to 19, keep those matching the datapoint's ID and module name,
            // and average the values that parse as invariant-culture numbers. If endFrame is not
            // above startFrame, or no value parses, the result is 0.
            var values = Parameters.Skip(startFrame).Take(endFrame - startFrame)
                .Where(p => p.ParameterDetail.Id == datapoint.ID && p.ParameterDetail.Module.Name == datapoint.TranslationModuleDescription)
                .Select(p => double.TryParse(p.EnglishValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (double?)v : null)
                .Where(v => v.HasValue).ToList();
            return values.Count == 0 ? 0 : values.Average(v => v.Value);
        }

        public int GetCurrentFrame() {
            // Index of the last parameter entry at or before the current time, or -1 when there is
            // none.
            return Parameters.FindLastIndex(p => p.Timestamp <= CurrentTimestamp);
        }

        public void SetOpenSnapshotCommandSnapshotLoadedCommand(Action<object> snapshotLoaded) {
            // Keeps the callback for later Starts. If a recording is already loaded, the callback
            // is called at once with its datapoints.
            _snapshotLoaded = snapshotLoaded;
            if (_snapshotReader != null) {
                snapshotLoaded(GetRecordedDatapoints());
            }
        }

        /// <summary>
        /// The loaded recording's datapoints as the playback data screen lists them.
        /// </summary>
        List<PlaybackDatapointModel> GetRecordedDatapoints() {
            // Builds one model per recorded parameter. It is called only once a reader exists,
            // because GetSnapshotParameters returns null without one.
            return GetSnapshotParameters().Select(p => new PlaybackDatapointModel {
                ID = p.ParameterNumber,
                TranslationModule = "Module_" + p.ParameterDetail.Module.ShortName,
                TranslationModuleDescription = p.UnitDescription,
                TranslationString = p.FaultDescription,
                Units = p.ParameterDetail.EnglishUnits
            }).ToList();
        }
    }
}
