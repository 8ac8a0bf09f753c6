/*
 * Turns a session DTO fetched from the cloud back into the local VehicleHistorySession model. The
 * constructor sets up one builder per entry kind, and each builder reads a single DTO collection
 * and maps its items to local entries. ToVehicleHistorySession runs all the builders, merges their
 * output and sorts it by creation date. Components and faults are copied through Json.NET, so
 * their fields are matched by property name and not by static type.
 */
using Dorvodor.VehicleHistory.Data;
using Dorvodor.VehicleHistory.Data.Entries;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class VehicleSessionDtoToVehicleHistorySessionAdapter
    {
        /// <summary>
        /// The eleven builders, one for each entry collection on the DTO, in a fixed order.
        /// </summary>
        private readonly List<VehicleHistoryEntriesBuilderBase> _activityLogEntryBuilders;
        private readonly VehicleSessionDto _vehicleSessionDto;

        public VehicleSessionDtoToVehicleHistorySessionAdapter(VehicleSessionDto vehicleSessionDto)
        {
            _vehicleSessionDto = vehicleSessionDto;
            // The builders only keep lambdas over the DTO; no collection is read until
            // ToVehicleHistorySession runs, so the DTO's state at conversion time is what counts.
            // Scanned components get their detail names, or an empty list when there are none.
            // ModuleFaults stays null when ScannedFaultsComponents is null. Datapoints and change
            // parameters are copied by serializing each DTO to a JObject and reading it back as
            // the local type.
            _activityLogEntryBuilders = new List<VehicleHistoryEntriesBuilderBase>
            {
                Builder(d => d.LogNoteEntries, e => new VehicleHistoryLogNoteEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { LogNote = e.LogNote }),
                Builder(d => d.DetectedComponentsEntries, e => new VehicleHistoryDetectedComponentsEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { Components = e.DetectedComponents.Select(c => Component(c, null)).ToList() }),
                Builder(d => d.ScannedComponentsEntries, e => new VehicleHistoryScannedComponentsEntry(Entry(e.ActivityLogEntryId, e.CreationDate))
                {
                    Components = e.ScannedComponents.Select(c => { var component = Component(c, null); component.ComponentDetails = c.ScannedComponentDetails?.Select(n => n.Name).ToList() ?? new List<string>(); return component; }).ToList(),
                    ModuleFaults = e.ScannedFaultsComponents?.Select(c => Component(c, c.ScannedFaults)).ToList()
                }),
                Builder(d => d.ClearFaultsEntries, e => new VehicleHistoryClearFaultsEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { ModuleFaults = e.ClearFaultsComponents.Select(c => Component(c, c.ClearFaults)).ToList() }),
                Builder(d => d.ReceivedFaultsEntries, e => new VehicleHistoryReceivedFaultsEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { ModuleFaults = e.ReceivedFaultsComponents.Select(c => Component(c, c.ReceivedFaults)).ToList() }),
                Builder(d => d.FullReportEntries, e => new VehicleHistoryFullReportEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { Report = e.ReportFile == null ? null : new VehicleHistoryReport(e.ReportFile.FileName) }),
                Builder(d => d.StartRecordingEntries, e => new VehicleHistoryStartRecordingEntry(Entry(e.ActivityLogEntryId, e.CreationDate))),
                Builder(d => d.StopRecordingEntries, e => new VehicleHistoryStopRecordingEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { Recording = e.RecordingFile == null ? null : new VehicleHistoryRecording(e.RecordingFile.FileName, e.RecordingFile.Duration) }),
                Builder(d => d.LifeTripDataEntries, e => new VehicleHistoryLifeTripDataEntry(Entry(e.ActivityLogEntryId, e.CreationDate))
                {
                    TripData = e.LifeTripDataComponents.Select(c => { var component = Component(c, null); component.Datapoints = c.LifeTripDataPoints.Select(p => JObject.FromObject(p).ToObject<VehicleHistoryDatapoint>()).ToList(); return component; }).ToList()
                }),
                Builder(d => d.TestResultEntries, e => new VehicleHistoryTestResultEntry(Entry(e.ActivityLogEntryId, e.CreationDate))
                {
                    TestResult = new VehicleHistoryTestResult(e.TestDescription, e.ResultDescription)
                    {
                        Recording = e.RecordingFile == null ? null : new VehicleHistoryRecording(e.RecordingFile.FileName, e.RecordingFile.Duration),
                        Report = e.ReportFile == null ? null : new VehicleHistoryReport(e.ReportFile.FileName)
                    }
                }),
                Builder(d => d.ChangeParameterEntries, e => new VehicleHistoryChangeParameterEntry(Entry(e.ActivityLogEntryId, e.CreationDate)) { ChangeParameter = JObject.FromObject(e).ToObject<VehicleHistoryChangeParameter>() }),
            };
        }

        /// <summary>
        /// The session the cloud keeps, its entries in the order they were logged.
        /// </summary>
        public VehicleHistorySession ToVehicleHistorySession() => new VehicleHistorySession
        {
            SessionId = _vehicleSessionDto.SessionIdentifier, Vin = _vehicleSessionDto.Vin, UnitNumber = _vehicleSessionDto.UnitNumber,
            PlatformInfo = _vehicleSessionDto.PlatformInfo, CreationDateTime = _vehicleSessionDto.CreationDate,
            Entries = _activityLogEntryBuilders.SelectMany(b => b.Build(_vehicleSessionDto)).OrderBy(e => e.CreationDate).ToArray()
        };

        /// <summary>
        /// Wraps a collection selector and an item mapper; a null collection on the DTO is read as
        /// empty, so a session missing one entry kind simply contributes nothing for it.
        /// </summary>
        private static VehicleHistoryEntriesBuilderBase Builder<T>(Func<VehicleSessionDto, IEnumerable<T>> entries, Func<T, VehicleHistoryEntry> build) =>
            new VehicleHistoryEntriesBuilderBase(dto => (entries(dto) ?? Enumerable.Empty<T>()).Select(build));

        /// <summary>
        /// The base entry with id and creation date that each concrete entry constructor is given.
        /// </summary>
        private static VehicleHistoryEntry Entry(string id, DateTime creationDate) => new VehicleHistoryEntry { EntryId = id, CreationDate = creationDate };

        /// <summary>
        /// A component DTO (described by Description or Name) with its fault DTOs (the id as FaultIdentifier).
        /// </summary>
        private static VehicleHistoryComponent Component(object dto, IEnumerable<object> faults)
        {
            // Reading the DTO as JSON lets one method serve every component DTO type, whatever its
            // class, as long as it has these property names.
            var json = JObject.FromObject(dto);
            // The name comes from Description and falls back to Name. SourceAddress and Channel
            // become null when the property is absent or null. A null faults argument gives an
            // empty Faults list, so detected and life-trip components always have one.
            return new VehicleHistoryComponent((string)json["Description"] ?? (string)json["Name"])
            {
                SourceAddress = (int?)json["SourceAddress"], Protocol = (string)json["Protocol"], Channel = (int?)json["Channel"], ApplicationName = (string)json["ApplicationName"],
                Faults = (faults ?? Enumerable.Empty<object>()).Select(f =>
                {
                    var fault = JObject.FromObject(f);
                    // ToObject fills whatever fault fields match by name; Id is then set from
                    // FaultIdentifier, and is null when the DTO has no such property.
                    var vehicleHistoryFault = fault.ToObject<VehicleHistoryFault>();
                    vehicleHistoryFault.Id = (string)fault["FaultIdentifier"];
                    return vehicleHistoryFault;
                }).ToList()
            };
        }
    }

    /// <summary>
    /// Builds the local entries of one kind from a cloud session.
    /// </summary>
    public class VehicleHistoryEntriesBuilderBase
    {
        /// <summary>
        /// Stored only so that Build can run it again; each call re-reads the DTO and maps afresh.
        /// </summary>
        private readonly Func<VehicleSessionDto, IEnumerable<VehicleHistoryEntry>> build;

        public VehicleHistoryEntriesBuilderBase(Func<VehicleSessionDto, IEnumerable<VehicleHistoryEntry>> build)
        {
            this.build = build;
        }

        /// <summary>
        /// Returns the mapper's lazy sequence; it is only enumerated by the caller, for example by
        /// ToArray in ToVehicleHistorySession.
        /// </summary>
        public IEnumerable<VehicleHistoryEntry> Build(VehicleSessionDto session) => build(session);
    }
}
