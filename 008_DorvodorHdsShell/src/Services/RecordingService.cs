/*
 * Records selected vehicle datapoints and the fault codes of the recorded modules into a snapshot
 * file while a recording runs. StartRecording builds the snapshot's module and parameter tables
 * and two lookup dictionaries. The DatapointReceived and FaultCodeReceived handlers, hooked once
 * in the constructor, look incoming values up in those dictionaries and append them, timestamped
 * with the recorder's current RecordingLength. A one-second timer counts elapsed time for the UI.
 * StopRecording stops the timer, then the datapoint subscription, then the recorder. All recorder
 * writes lock on the recorder.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.IQ.Snapshot;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Common;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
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

        private IList<IXvdsDatapoint> datapoints;

        private StartRecordingReason startRecordingReason;

        /// <summary>
        /// Keyed by module plus datapoint id; only datapoints found here are written, and the map
        /// is rebuilt on every start.
        /// </summary>
        private readonly Dictionary<Tuple<IXvdsModule, uint>, SnapshotParameterDetail> recordedDetails = new Dictionary<Tuple<IXvdsModule, uint>, SnapshotParameterDetail>();

        /// <summary>
        /// Maps each recorded module to its snapshot entry; faults from modules outside this map
        /// are ignored.
        /// </summary>
        private readonly Dictionary<IXvdsModule, SnapshotModule> recordedModules = new Dictionary<IXvdsModule, SnapshotModule>();
        #endregion

        #region Constructor
        public RecordingService(IXvdsClient xvdsClient, IModuleService moduleService, IDatapointService datapointService)
        {
            this.xvdsClient = xvdsClient;
            this.moduleService = moduleService;
            this.datapointService = datapointService;
            snapshotRecorder = new SnapshotRecorder();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so ElapsedTimeChanged
            // handlers run off the UI thread.
            timerTicker = new Timer(1000);
            timerTicker.Elapsed += (s, e) =>
            {
                // ElapsedTime reads null as 0, so each tick adds one; after three ticks it is 3.
                elapsedSeconds = ElapsedTime + 1;
                elapsedTimeChanged?.Invoke(this, EventArgs.Empty);
            };
            // Subscribed for the service's whole lifetime; each handler checks IsRecording, so
            // events arriving between recordings are dropped.
            xvdsClient.DatapointReceived += OnDatapointReceived;
            xvdsClient.FaultCodeReceived += (s, e) => RecordFault(e.FaultCode);
        }
        #endregion

        #region Methods
        public string GetRecordingFileName()
        {
            return snapshotRecorder.RecordingName;
        }

        /// <summary>
        /// Records the given datapoints, or Datapoints when none are given, to a new file named after the VIN and time.
        /// </summary>
        public void StartRecording(StartRecordingReason reason = StartRecordingReason.User, IList<IXvdsDatapoint> datapoints = null)
        {
            // A second start during a recording is ignored, leaving its reason and datapoints
            // unchanged.
            if (IsRecording)
            {
                return;
            }

            StartRecordingReason = reason;
            // This assigns the parameter, which shadows the field, so the stored Datapoints value
            // is left as it was.
            datapoints = datapoints ?? Datapoints;
            var folder = Path.Combine(Paths.CommonApplicationData, "Recordings");
            Directory.CreateDirectory(folder);
            // The file name is "<VIN>_yyyyMMdd_HHmmss.snapshot" in local time; a null VIN formats
            // as empty, giving a name that starts with an underscore.
            snapshotRecorder.RecordingName = Path.Combine(folder, string.Format("{0}_{1:yyyyMMdd_HHmmss}.snapshot", moduleService.Vin, DateTime.Now));
            snapshotRecorder.Header = new SnapshotHeader(Path.GetFileNameWithoutExtension(snapshotRecorder.RecordingName), moduleService.Vin ?? string.Empty);
            // Clearing all three tables keeps modules and details from a previous recording out of
            // this one.
            snapshotRecorder.Modules.Clear();
            recordedDetails.Clear();
            recordedModules.Clear();
            // Every connected module is recorded, with its faults, also when no datapoint is on screen.
            foreach (var module in xvdsClient.Modules.Union(datapoints.Select(d => d.Module)).ToList())
            {
                // Modules come from the Union of connected modules and the chosen datapoints'
                // modules, so each module appears once. They are numbered from 1 in the order
                // added.
                var snapshotModule = new SnapshotModule(snapshotRecorder.Modules.Count + 1, module.ModuleId, module.EcuId, module.Name, module.ShortName, module.ApplicationName, module.Protocol.ToString());
                snapshotRecorder.Modules.Add(snapshotModule);
                recordedModules[module] = snapshotModule;
                foreach (var datapoint in datapoints.Where(d => d.Module == module))
                {
                    var detail = new SnapshotParameterDetail(snapshotModule, (int)datapoint.Id)
                    {
                        Description = datapoint.LongDescription,
                        EnglishUnits = datapoint.EnglishUnits,
                        MetricUnits = datapoint.MetricUnits
                    };
                    // Keyed by detail id, so a datapoint id repeated within a module overwrites
                    // the earlier detail.
                    snapshotModule.ParameterDetails[detail.Id] = detail;
                    recordedDetails[Tuple.Create(module, datapoint.Id)] = detail;
                }
            }

            // Started before existing faults are replayed, because RecordFault writes nothing
            // unless IsRecording is true.
            snapshotRecorder.Start();
            // Faults already present on the recorded modules are written now, at the start of the
            // recording.
            foreach (var fault in recordedModules.Keys.SelectMany(m => m.FaultCodes.ToList()))
            {
                RecordFault(fault);
            }

            // Subscribed only after the lookup tables are filled, so arriving values find their
            // detail.
            datapointService.SubscribeRecordingDatapoints(datapoints);
            // The counter is reset before the timer starts, so the first tick reports 1.
            elapsedSeconds = 0;
            timerTicker.Start();
            recordingStarted?.Invoke(this, EventArgs.Empty);
        }

        public void StopRecording()
        {
            if (!IsRecording)
            {
                return;
            }

            timerTicker.Stop();
            datapointService.UnsubscribeRecordingDatapoints();
            // Stopping under the lock lets any handler already writing finish its write first.
            lock (snapshotRecorder) snapshotRecorder.Stop();
            recordingStopped?.Invoke(this, EventArgs.Empty);
        }

        private void OnDatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            lock (snapshotRecorder) // the engine's threads record in the order of their timestamps
            if (IsRecording && recordedDetails.TryGetValue(Tuple.Create(e.Datapoint.Module, e.Datapoint.Id), out var detail))
            {
                // Only datapoints registered at start are written, each stamped with the recording
                // length at the moment it arrives.
                snapshotRecorder.RecordParameter(new SnapshotParameter(detail, snapshotRecorder.RecordingLength)
                {
                    EnglishValue = e.Datapoint.EnglishValue,
                    MetricValue = e.Datapoint.MetricValue
                });
            }
        }

        /// <summary>
        /// A fault of a recorded module, as the engine reports it, at the recording's time.
        /// </summary>
        private void RecordFault(IXvdsFaultCode fault)
        {
            lock (snapshotRecorder)
            if (IsRecording && recordedModules.TryGetValue(fault.Module, out var module))
            {
                // The fault's fields are read from their Value wrappers at this moment, and the
                // entry is stamped with the current recording length.
                snapshotRecorder.RecordFault(new SnapshotFault(snapshotRecorder.RecordingLength, fault.Description)
                {
                    Module = module,
                    IdType = fault.IdType.Value,
                    Id = fault.Id.Value,
                    FlashCode = fault.FlashCode.Value,
                    Fmi = fault.Fmi.Value,
                    FmiDescription = fault.FmiDescription.Value,
                    Ftb = fault.Ftb.Value,
                    FtbDescription = fault.FtbDescription.Value,
                    Occurrences = fault.Occurrences.Value,
                    IsActive = fault.IsActive,
                    IsEvent = fault.IsEvent,
                    Status = fault.Status.Value
                });
            }
        }
        #endregion

        #region Properties
        public IList<IXvdsDatapoint> Datapoints
        {
            get
            {
                // Falls back to the datapoint service's list until a list is assigned.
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
                // Reports 0 before any recording has started.
                return elapsedSeconds == null ? 0 : (int)elapsedSeconds;
            }
        }

        public bool IsRecording
        {
            get
            {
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
