using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud.DataBuilders.VehicleSessionBuilders;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.VehicleHistory.Data.Entries;

internal interface IVehicleSessionItemConstructor
{
    /// <summary>
    /// Implementations change the passed session in place and return nothing, so the caller keeps
    /// working with the same session object.
    /// </summary>
    void ConstructItemsOn(VehicleSessionDto session);
}

internal class VehicleSessionItemBuilderCollection
{
    /// <summary>
    /// A plain list, so it keeps insertion order and allows the same constructor to appear twice.
    /// </summary>
    private List<IVehicleSessionItemConstructor> _vehicleHistorySessionSyncs;

    public VehicleSessionItemBuilderCollection(VehicleHistorySessionSync sync)
    {
        _vehicleHistorySessionSyncs = new List<IVehicleSessionItemConstructor>
        {
            new VehicleSessionItemBuilderA(sync), new VehicleSessionItemBuilderB(sync), new VehicleSessionItemBuilderC(sync),
            new VehicleSessionItemBuilderD(sync), new VehicleSessionItemBuilderE(sync), new VehicleSessionItemBuilderF(sync),
            new VehicleSessionItemBuilderG(sync), new VehicleSessionItemBuilderH(sync), new VehicleSessionItemBuilderI(sync),
            new ChangeParameterBuilder(sync), new TestResultBuilder(sync)
        };
    }

    public void ConstructItemsOn(VehicleSessionDto session) => _vehicleHistorySessionSyncs.ForEach(b => b.ConstructItemsOn(session));

    /// <summary>
    /// A fault as the cloud's fault DTOs carry it (same names; the id as FaultIdentifier).
    /// </summary>
    internal static ICollection<T> Faults<T>(List<VehicleHistoryFault> faults) =>
        (faults ?? new List<VehicleHistoryFault>()).Select(f =>
        {
            var json = JObject.FromObject(f);
            json["FaultIdentifier"] = f.Id;
            return json.ToObject<T>();
        }).ToList();

    /// <summary>
    /// A component as the cloud's component DTOs carry it (its description also as Name), then its own details.
    /// </summary>
    internal static ICollection<T> Components<T>(List<VehicleHistoryComponent> components, System.Action<T, VehicleHistoryComponent> details) =>
        (components ?? new List<VehicleHistoryComponent>()).Select(c =>
        {
            var json = JObject.FromObject(c.GetComponentSummary());
            json["Name"] = c.Description;
            var dto = json.ToObject<T>();
            details?.Invoke(dto, c);
            return dto;
        }).ToList();
}

internal partial class VehicleSessionItemBuilderA : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderA(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Log notes.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.LogNoteEntries = S.Entries<VehicleHistoryLogNoteEntry>().Select(e => new LogNoteEntryDto { LogNote = e.LogNote, ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderB : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderB(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Detected components.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.DetectedComponentsEntries = S.Entries<VehicleHistoryDetectedComponentsEntry>().Select(e => new DetectedComponentsEntryDto { DetectedComponents = VehicleSessionItemBuilderCollection.Components<DetectedComponentDto>(e.Components, null), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderC : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderC(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Scanned components with their details and faults.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.ScannedComponentsEntries = S.Entries<VehicleHistoryScannedComponentsEntry>().Select(e => new ScannedComponentsEntryDto { ScannedComponents = VehicleSessionItemBuilderCollection.Components<ScannedComponentDto>(e.Components, (d, c) => d.ScannedComponentDetails = c.ComponentDetails.Select(n => new ScannedComponentDetailDto { Name = n }).ToList()), ScannedFaultsComponents = VehicleSessionItemBuilderCollection.Components<ScannedFaultsComponentDto>(e.ModuleFaults, (d, c) => d.ScannedFaults = VehicleSessionItemBuilderCollection.Faults<ScannedFaultDto>(c.Faults)), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderD : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderD(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Cleared faults.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.ClearFaultsEntries = S.Entries<VehicleHistoryClearFaultsEntry>().Select(e => new ClearFaultsEntryDto { ClearFaultsComponents = VehicleSessionItemBuilderCollection.Components<ClearFaultsComponentDto>(e.ModuleFaults, (d, c) => d.ClearFaults = VehicleSessionItemBuilderCollection.Faults<ClearFaultDto>(c.Faults)), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderE : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderE(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Received faults.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.ReceivedFaultsEntries = S.Entries<VehicleHistoryReceivedFaultsEntry>().Select(e => new ReceivedFaultsEntryDto { ReceivedFaultsComponents = VehicleSessionItemBuilderCollection.Components<ReceivedFaultsComponentDto>(e.ModuleFaults, (d, c) => d.ReceivedFaults = VehicleSessionItemBuilderCollection.Faults<ReceivedFaultDto>(c.Faults)), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderF : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderF(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Full reports, with their report files.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.FullReportEntries = S.Entries<VehicleHistoryFullReportEntry>().Select(e => new FullReportEntryDto { ReportFile = S.Report(e.EntryId, typeof(FullReportEntryDto), e.Report), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderG : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderG(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Recording starts.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.StartRecordingEntries = S.Entries<VehicleHistoryStartRecordingEntry>().Select(e => new StartRecordingEntryDto { ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderH : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderH(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Recording stops, with their recording files.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.StopRecordingEntries = S.Entries<VehicleHistoryStopRecordingEntry>().Select(e => new StopRecordingEntryDto { RecordingFile = S.Recording(e.EntryId, typeof(StopRecordingEntryDto), e.Recording), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}

internal partial class VehicleSessionItemBuilderI : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;

    public VehicleSessionItemBuilderI(VehicleHistorySessionSync sync) => _vehicleHistorySessionSync = sync;

    private VehicleHistorySessionSync S => _vehicleHistorySessionSync;

    /// <summary>Life and trip data.</summary>
    public void ConstructItemsOn(VehicleSessionDto session) =>
        session.LifeTripDataEntries = S.Entries<VehicleHistoryLifeTripDataEntry>().Select(e => new LifeTripDataEntryDto { LifeTripDataComponents = VehicleSessionItemBuilderCollection.Components<LifeTripDataComponentDto>(e.TripData, (d, c) => d.LifeTripDataPoints = c.Datapoints.Select(p => new LifeTripDataPointDto { Description = p.Description, EnglishValue = p.EnglishValue, EnglishUnits = p.EnglishUnits, MetricValue = p.MetricValue, MetricUnits = p.MetricUnits }).ToList()), ActivityLogEntryId = e.EntryId, CreationDate = e.CreationDate }).ToList();
}
