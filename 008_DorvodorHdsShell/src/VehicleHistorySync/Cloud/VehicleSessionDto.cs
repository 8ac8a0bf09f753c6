using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    /// <summary>
    /// One vehicle history session as the cloud keeps it: the session's own data and its entries by kind.
    /// </summary>
    public class VehicleSessionDto
    {
        public string SessionIdentifier { get; set; }
        public string Vin { get; set; }
        public string UnitNumber { get; set; }
        public string PlatformInfo { get; set; }
        public DateTime CreationDate { get; set; }
        public ICollection<LogNoteEntryDto> LogNoteEntries { get; set; }
        public ICollection<DetectedComponentsEntryDto> DetectedComponentsEntries { get; set; }
        public ICollection<ScannedComponentsEntryDto> ScannedComponentsEntries { get; set; }
        public ICollection<ClearFaultsEntryDto> ClearFaultsEntries { get; set; }
        public ICollection<ReceivedFaultsEntryDto> ReceivedFaultsEntries { get; set; }
        public ICollection<FullReportEntryDto> FullReportEntries { get; set; }
        public ICollection<StartRecordingEntryDto> StartRecordingEntries { get; set; }
        public ICollection<StopRecordingEntryDto> StopRecordingEntries { get; set; }
        public ICollection<LifeTripDataEntryDto> LifeTripDataEntries { get; set; }
        public ICollection<TestResultEntryDto> TestResultEntries { get; set; }
        public ICollection<ChangeParameterEntryDto> ChangeParameterEntries { get; set; }
    }

    /// <summary>
    /// A file an entry carries; its contents go up apart from the session, the local path stays local.
    /// </summary>
    public class EntryFile
    {
        public string FileName { get; set; }

        [JsonIgnore]
        public string FullPath { get; set; }
    }

    public class ReportFile : EntryFile
    {
    }

    public class RecordingFile : EntryFile
    {
        public TimeSpan Duration { get; set; }
    }

    public class LifeTripDataComponentDto
    {
        public string Description { get; set; }
        public int? SourceAddress { get; set; }
        public string Protocol { get; set; }
        public int? Channel { get; set; }
        public string ApplicationName { get; set; }
        public ICollection<LifeTripDataPointDto> LifeTripDataPoints { get; set; }
    }
}
