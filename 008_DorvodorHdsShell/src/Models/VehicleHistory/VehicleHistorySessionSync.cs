using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    /// <summary>
    /// A local session on its way to the cloud: the entry builders turn it into a VehicleSessionDto and note the files
    /// its entries carry, to be uploaded after it.
    /// </summary>
    public class VehicleHistorySessionSync
    {
        public VehicleHistorySessionSync(VehicleHistorySession session)
        {
            Session = session;
        }

        public VehicleHistorySession Session { get; }

        public List<FileLocationDetails> Files { get; } = new List<FileLocationDetails>();

        public IEnumerable<T> Entries<T>() => (Session.Entries ?? Array.Empty<Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryEntry>()).OfType<T>();

        public VehicleSessionDto ToDto()
        {
            var dto = new VehicleSessionDto
            {
                SessionIdentifier = Session.SessionId, Vin = Session.Vin, UnitNumber = Session.UnitNumber,
                PlatformInfo = Session.PlatformInfo, CreationDate = Session.CreationDateTime
            };
            Files.Clear();
            new VehicleSessionItemBuilderCollection(this).ConstructItemsOn(dto);
            return dto;
        }

        public ReportFile Report(string entryId, Type entryType, VehicleHistoryReport report) =>
            report == null ? null : Note(new ReportFile(), entryId, entryType, report.FileName, VehicleHistoryPaths.GetInstance().VehicleReports);

        public RecordingFile Recording(string entryId, Type entryType, VehicleHistoryRecording recording)
        {
            var file = recording == null ? null : Note(new RecordingFile(), entryId, entryType, recording.FileName, VehicleHistoryPaths.GetInstance().VehicleRecordings);
            if (file != null) file.Duration = recording.Duration;
            return file;
        }

        private T Note<T>(T file, string entryId, Type entryType, string fileName, string folder) where T : EntryFile
        {
            file.FileName = Path.GetFileName(fileName);
            file.FullPath = Path.IsPathRooted(fileName) || folder == null ? fileName : Path.Combine(folder, fileName);
            Files.Add(new FileLocationDetails(Session.SessionId, entryId, entryType, file.FullPath));
            return file;
        }
    }
}
