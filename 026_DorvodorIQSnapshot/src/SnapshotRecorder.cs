/*
 * Records modules, parameters, faults and bookmarks into a snapshot file through SnapshotWriter. A
 * user start opens the file named by RecordingName, writes the metadata sections and the [DATA]
 * marker, flushes any pre-trigger buffer, and starts a 100 ms timer that enforces
 * MaxRecordingLength. A pre-trigger start writes nothing and only keeps recent parameters in
 * memory, so calling Start(PreTrigger) before Start(User) carries that history into the file. The
 * Record methods check that an item belongs to an assigned module, write it, and stop on reaching
 * MaxRecordingSize or on an IOException. Stop raises RecordingStopping before and RecordingStopped
 * after releasing the timer and writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
namespace Dorvodor.IQ.Snapshot
{
    public class SnapshotRecorder : IDisposable
    {
        /// <summary>
        /// Timer period in milliseconds, so the length limit is checked about ten times a second.
        /// </summary>
        private const int TimerResolution = 100;
        /// <summary>
        /// Lookup by module Id, rebuilt from modules on every Start; when two modules share an Id
        /// only the first is kept.
        /// </summary>
        private Dictionary<int, SnapshotModule> modulesDictionary;
        /// <summary>
        /// Module list exposed through Modules; it must hold at least one module before Start.
        /// </summary>
        private List<SnapshotModule> modules;
        /// <summary>
        /// Environment.TickCount in milliseconds at the last start, of either kind.
        /// </summary>
        private int startTicks;
        /// <summary>
        /// Environment.TickCount when the last recording or pre-trigger stopped.
        /// </summary>
        private int endTicks;
        /// <summary>
        /// Exists only for a user recording and is disposed in Stop or in TimerCallback.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Open only while IsRecording is true; Stop disposes it, which closes the file.
        /// </summary>
        private SnapshotWriter writer;
        /// <summary>
        /// Parameters held in memory during a pre-trigger, oldest first; they are written out by
        /// Start(User) or Save.
        /// </summary>
        private List<SnapshotParameter> preTriggerParameters;
        /// <summary>
        /// RecordingStopping fires before the timer and writer are released, while IsRecording
        /// still holds its old value; RecordingStopped fires after.
        /// </summary>
        public event SnapshotRecordingStartedEventHandler RecordingStarted;
        public event SnapshotRecordingStoppedEventHandler RecordingStopped;
        public event SnapshotRecordingStoppedEventHandler RecordingStopping;
        public SnapshotRecorder()
        {
            this.modules = new List<SnapshotModule>();
            this.modulesDictionary = new Dictionary<int, SnapshotModule>();
            this.preTriggerParameters = new List<SnapshotParameter>();
        }
        public SnapshotHeader Header { get; set; }
        /// <summary>
        /// Limit in milliseconds checked by TimerCallback; 0 turns the check off.
        /// </summary>
        public int MaxRecordingLength { get; set; }
        /// <summary>
        /// Limit in bytes compared with the writer's stream length after each write; 0 or a
        /// negative value turns the check off.
        /// </summary>
        public int MaxRecordingSize { get; set; }
        public List<SnapshotModule> Modules { get { return this.modules; } }
        public bool IsRecording { get; private set; }
        /// <summary>
        /// Milliseconds since start while recording; otherwise the span between the last start and
        /// stop, for example start at 10000 and stop at 12500 gives 2500.
        /// </summary>
        public int RecordingLength
        {
            get
            {
                if(this.IsRecording)
                {
                    return (Environment.TickCount - this.startTicks);
                }
                return (this.endTicks - this.startTicks);
            }
        }
        public string RecordingName { get; set; }
        public bool RecordingPreTrigger { get; private set; }
        /// <summary>
        /// Window in the parameters' own timestamp units, used to drop old entries from the
        /// pre-trigger buffer.
        /// </summary>
        public int PreTriggerDuration { get; set; }
        /// <summary>
        /// Writes a complete file at path with the current pre-trigger buffer as its data, using a
        /// writer separate from the one a live recording uses. WriteParameter throws if a buffered
        /// timestamp is lower than the one before it.
        /// </summary>
        public void Save(string path)
        {
            using(SnapshotWriter writer = new SnapshotWriter(path))
            {
                writer.WriteHeader(this.Header);
                writer.WriteModules(this.Modules.ToArray());
                writer.WriteCategories(this.Modules);
                writer.WriteParameterDetails(this.Modules.ToArray());
                writer.WriteStartOfData();
                foreach(SnapshotParameter parameter in this.preTriggerParameters)
                {
                    writer.WriteParameter(parameter);
                }
            }
        }
        public void Start()
        {
            this.Start(SnapshotRecordingStartedReason.User);
        }
        /// <summary>
        /// Throws if a user recording is already running or no modules are assigned. A pre-trigger
        /// start while a pre-trigger is already running is allowed and empties the buffer.
        /// </summary>
        public void Start(SnapshotRecordingStartedReason reason)
        {
            if(this.IsRecording)
            {
                throw new SnapshotException("Recording has already been started");
            }
            if(this.modules.Count == 0)
            {
                throw new SnapshotException("Modules must be assigned before starting a recording.");
            }
            // The lookup is rebuilt before the reason is checked, so the Record methods validate
            // against the current Modules list.
            this.modulesDictionary.Clear();
            foreach(SnapshotModule module in this.modules)
            {
                if(!this.modulesDictionary.ContainsKey(module.Id))
                {
                    this.modulesDictionary.Add(module.Id, module);
                }
            }
            if(reason == SnapshotRecordingStartedReason.User)
            {
                // Only a user start needs a file name; this exception comes after the module
                // lookup has been rebuilt.
                if(string.IsNullOrEmpty(this.RecordingName))
                {
                    throw new SnapshotException("The specified recording name is not valid.");
                }
                // The file is created or overwritten, and the sections are written in the order
                // the snapshot format expects.
                this.writer = new SnapshotWriter(this.RecordingName);
                this.writer.WriteHeader(this.Header);
                this.writer.WriteModules(this.Modules);
                this.writer.WriteCategories(this.Modules);
                this.writer.WriteParameterDetails(this.Modules);
                this.writer.WriteStartOfData();
                // Buffered pre-trigger parameters go straight after the [DATA] marker, ahead of
                // any live data.
                if(this.RecordingPreTrigger)
                {
                    this.RecordingPreTrigger = false;
                    foreach(SnapshotParameter parameter in this.preTriggerParameters)
                    {
                        this.writer.WriteParameter(parameter);
                    }
                }
                // The buffer is emptied even when no pre-trigger was running, so Save afterwards
                // writes no data lines.
                this.preTriggerParameters.Clear();
                this.IsRecording = true;
                this.startTicks = Environment.TickCount;
                // The first callback runs at once, then one runs every TimerResolution
                // milliseconds on a thread-pool thread.
                this.timer = new Timer(new TimerCallback(this.TimerCallback), null, 0, TimerResolution);
            }
            else if(reason == SnapshotRecordingStartedReason.PreTrigger)
            {
                // No file, writer or timer is used here; IsRecording stays false and
                // RecordParameter only buffers.
                this.preTriggerParameters.Clear();
                this.RecordingPreTrigger = true;
                this.startTicks = Environment.TickCount;
            }
            // Raised for both start reasons, after the new state has been set.
            this.OnRecordingStarted(new SnapshotRecordingStartedEventArgs(reason));
        }
        public void Stop()
        {
            this.Stop(SnapshotRecordingStoppedReason.User);
        }
        public void Stop(SnapshotRecordingStoppedReason reason)
        {
            // Calling Stop when nothing is running does nothing and raises no events.
            if(!this.IsRecording && !this.RecordingPreTrigger)
            {
                return;
            }
            this.OnRecordingStopping(new SnapshotRecordingStoppedEventArgs(reason));
            // The pre-trigger buffer is kept, so Save can still write it after a stop.
            if(this.RecordingPreTrigger)
            {
                this.RecordingPreTrigger = false;
                this.endTicks = Environment.TickCount;
            }
            else if(this.IsRecording)
            {
                // The timer is disposed before the writer is closed, then IsRecording is cleared.
                this.timer.Dispose();
                this.endTicks = Environment.TickCount;
                this.writer.Dispose();
                this.IsRecording = false;
            }
            this.OnRecordingStopped(new SnapshotRecordingStoppedEventArgs(reason));
        }
        /// <summary>
        /// Accepted only during a user recording, not during a pre-trigger.
        /// </summary>
        public void RecordBookmark(SnapshotBookmark bookmark)
        {
            if(!this.IsRecording)
            {
                throw new SnapshotException("The recording has not been started.");
            }
            try
            {
                this.writer.WriteBookmark(bookmark);
                // The size is checked after each write, so the file can pass MaxRecordingSize by
                // one record before the recording stops.
                if(this.MaxRecordingSize > 0 && this.writer.Length >= this.MaxRecordingSize)
                {
                    this.Stop(SnapshotRecordingStoppedReason.ReachedMaximumRecordingSize);
                }
            }
            catch(IOException)
            {
                this.Stop(SnapshotRecordingStoppedReason.ReachedAvailableDiskSpace);
            }
        }
        public void RecordFault(SnapshotFault fault)
        {
            if(!this.IsRecording)
            {
                throw new SnapshotException("The recording has not been started.");
            }
            // The fault is matched to an assigned module by its module Id.
            if(!this.modulesDictionary.ContainsKey(fault.Module.Id))
            {
                throw new SnapshotException("The fault doesn't belong to the recording.");
            }
            SnapshotModule module = this.modulesDictionary[fault.Module.Id];
            try
            {
                this.writer.WriteFault(fault);
                // The fault is added to the module's Faults list only after the write succeeds.
                module.Faults.Add(fault);
                if(this.MaxRecordingSize > 0 && this.writer.Length >= this.MaxRecordingSize)
                {
                    this.Stop(SnapshotRecordingStoppedReason.ReachedMaximumRecordingSize);
                }
            }
            catch(IOException)
            {
                this.Stop(SnapshotRecordingStoppedReason.ReachedAvailableDiskSpace);
            }
        }
        public void RecordParameter(SnapshotParameter parameter)
        {
            if(!this.IsRecording && !this.RecordingPreTrigger)
            {
                throw new SnapshotException("The recording has not been started.");
            }
            // A parameter must belong to an assigned module, and its detail Id must be a key in
            // that module's ParameterDetails.
            if(!this.modulesDictionary.ContainsKey(parameter.ParameterDetail.Module.Id))
            {
                throw new SnapshotException("The parameter doesn't belong to the recording.");
            }
            if(!this.modulesDictionary[parameter.ParameterDetail.Module.Id].ParameterDetails.ContainsKey(parameter.ParameterDetail.Id))
            {
                throw new SnapshotException("The parameter doesn't belong to the recording.");
            }
            if(this.RecordingPreTrigger)
            {
                // Drops the oldest entries older than PreTriggerDuration relative to the new
                // parameter, and stops at the first entry inside the window. For example, with a
                // window of 5000, buffered timestamps 1000, 4000 and 7000, and a new timestamp of
                // 9000, only 1000 is removed, because 9000 - 4000 equals the limit and is not
                // greater than it.
                if(this.preTriggerParameters.Count > 0)
                {
                    int triggerIndex = 0;
                    while(triggerIndex < preTriggerParameters.Count)
                    {
                        if((parameter.Timestamp - this.preTriggerParameters[triggerIndex].Timestamp) > this.PreTriggerDuration)
                        {
                            triggerIndex++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    this.preTriggerParameters.RemoveRange(0, triggerIndex);
                }
                // During a pre-trigger, parameters are buffered and nothing is written.
                this.preTriggerParameters.Add(parameter);
                return;
            }
            try
            {
                this.writer.WriteParameter(parameter);
                if(this.MaxRecordingSize > 0 && this.writer.Length >= this.MaxRecordingSize)
                {
                    this.Stop(SnapshotRecordingStoppedReason.ReachedMaximumRecordingSize);
                }
            }
            catch(IOException)
            {
                this.Stop(SnapshotRecordingStoppedReason.ReachedAvailableDiskSpace);
            }
        }
        protected virtual void OnRecordingStarted(SnapshotRecordingStartedEventArgs e)
        {
            if(this.RecordingStarted != null)
            {
                this.RecordingStarted(this, e);
            }
        }
        protected virtual void OnRecordingStopped(SnapshotRecordingStoppedEventArgs e)
        {
            if(this.RecordingStopped != null)
            {
                this.RecordingStopped(this, e);
            }
        }
        protected virtual void OnRecordingStopping(SnapshotRecordingStoppedEventArgs e)
        {
            if(this.RecordingStopping != null)
            {
                this.RecordingStopping(this, e);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. When more than MaxRecordingLength milliseconds have passed
        /// since start, it ends the recording with the ReachedMaximumRecordingLength reason; for
        /// example, a 60000 limit stops at the first tick after 60 seconds.
        /// </summary>
        private void TimerCallback(object state)
        {
            if(this.MaxRecordingLength == 0)
            {
                return;
            }
            lock(this) // the lock callers hold to record and stop
            if((Environment.TickCount - this.startTicks) > this.MaxRecordingLength)
            {
                this.timer.Dispose();
                this.Stop(SnapshotRecordingStoppedReason.ReachedMaximumRecordingLength);
            }
        }
        #region IDisposable implementation
        /// <summary>
        /// Disposing stops any recording or pre-trigger with the User reason, which raises both
        /// stop events.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }
        /// <summary>
        /// Only the disposing path does any work; the class holds no unmanaged resources of its
        /// own.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                this.Stop();
            }
        }
        #endregion
    }
}
