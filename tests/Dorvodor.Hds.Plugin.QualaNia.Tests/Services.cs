using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;

namespace Dorvodor.Hds.Plugin.Tests
{
    /// <summary>A module whose categories list their datapoints.</summary>
    public class CategoryModule : FakeModule, IXvdsModule
    {
        public Dictionary<int, uint[]> Categories = new Dictionary<int, uint[]>();
        public new IXvdsCategory GetCategoryById(int categoryId) =>
            Categories.TryGetValue(categoryId, out var ids) ? new Category(this, categoryId, ids.Select(id => (IXvdsDatapoint)this[id]).ToList()) : null;

        class Category : IXvdsCategory
        {
            readonly IList<IXvdsDatapoint> datapoints;
            public Category(IXvdsModule module, int id, IList<IXvdsDatapoint> datapoints) { Module = module; CategoryId = id; this.datapoints = datapoints; }
            public int CategoryId { get; } public IXvdsModule Module { get; }
            public short CategoryIndex => 0; public string Description => null; public string SymbolicName => null;
            public XvdsCategoryType Type => default; public short VehicleIndex => 0; public bool Select() => true;
            public IXvdsDatapoint CreateDatapoint(uint id) => Module.CreateDatapoint(id);
            public IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes, bool visibleOnly, bool enabledOnly) => datapoints;
            public IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes) => datapoints;
            public IList<IXvdsDatapoint> GetDatapoints() => datapoints;
            public string Name => null; public IList<IXvdsDatapoint> Datapoints => datapoints; public IList<IXvdsCategory> Calibrations => null;
        }
    }

    /// <summary>A datapoint with limits.</summary>
    public class RangedDatapoint : FakeDatapoint, IXvdsDatapoint
    {
        public RangedDatapoint(uint id, string minimum, string maximum) : base(id) { MinimumValue = minimum; MaximumValue = maximum; }
        public new string MinimumValue { get; }
        public new string MaximumValue { get; }
    }

    /// <summary>The shell's datapoint subscriptions and recorder, beside the services the plugin tests share.</summary>
    public static class Services
    {
        public static readonly Recorder Recorder = new Recorder();

        static Services()
        {
            Shell.Start();
            SimpleIoc.Default.Register<IDatapointService>(() => new DatapointService());
            SimpleIoc.Default.Register<IRecordingService>(() => Recorder);
        }

        public static void Start() { }

        /// <summary>Runs the test on a UI thread of its own, so the work queued for the UI is done at once.</summary>
        public static void OnUiThread(Action test)
        {
            Exception failure = null;
            var ui = new Thread(() => { DispatcherHelper.Initialize(); try { test(); } catch (Exception e) { failure = e; } });
            ui.Start();
            ui.Join();
            if (failure != null) throw new AggregateException(failure);
        }

        class DatapointService : IDatapointService
        {
            public void SubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints) => module.SubscribeDatapoints(datapoints.ToList());
            public void UnsubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints) => module.UnsubscribeDatapoints(datapoints.ToList());
            public void UnsubscribeDatapoints(IXvdsModule module) => module.UnsubscribeDatapoints();
            public void SubscribeDatapoint(IXvdsDatapoint datapoint) => datapoint.Subscribe();
            public void UnsubscribeDatapoint(IXvdsDatapoint datapoint) => datapoint.Unsubscribe();
            public void SubscribeRecordingDatapoints(IList<IXvdsDatapoint> datapoints) => Recorder.Datapoints = datapoints;
            public void UnsubscribeRecordingDatapoints() => Recorder.Datapoints = null;
            public IList<IXvdsDatapoint> Datapoints => null;
        }
    }

    /// <summary>Records while asked to, with the reasons it was started for.</summary>
    public class Recorder : IRecordingService
    {
        public List<StartRecordingReason> Reasons = new List<StartRecordingReason>();
        public event EventHandler ElapsedTimeChanged;
        public event EventHandler RecordingStarted;
        public event EventHandler RecordingStopped;
        public IList<IXvdsDatapoint> Datapoints { get; set; }
        public StartRecordingReason StartRecordingReason { get; set; }
        public int ElapsedTime => 0;
        public bool IsRecording { get; private set; }
        public string GetRecordingFileName() => "Recording" + Reasons.Count + ".xdr";
        public void StartRecording(StartRecordingReason reason = StartRecordingReason.User, IList<IXvdsDatapoint> datapoints = null)
        {
            Reasons.Add(StartRecordingReason = reason);
            IsRecording = true;
            RecordingStarted?.Invoke(this, EventArgs.Empty);
        }
        public void StopRecording() { IsRecording = false; RecordingStopped?.Invoke(this, EventArgs.Empty); }
    }
}
