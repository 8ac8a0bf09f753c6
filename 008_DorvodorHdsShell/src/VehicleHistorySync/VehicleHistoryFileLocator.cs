using System.Threading.Tasks;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.Hds.VehicleHistoryApi.Client;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    /// <summary>
    /// Uses both the cloud and the local file store to find vehicle history files.
    /// </summary>
    public class VehicleHistoryFileLocator
    {
        private readonly IVehicleHistoryCloud _cloud;
        private readonly IVehicleHistoryFilesLocalStorage _vehicleHistoryFilesLocalStorage;

        public VehicleHistoryFileLocator(IVehicleHistoryCloud cloud, IVehicleHistoryFilesLocalStorage vehicleHistoryFilesLocalStorage)
        {
            _cloud = cloud;
            _vehicleHistoryFilesLocalStorage = vehicleHistoryFilesLocalStorage;
        }

        /// <summary>
        /// The full path of an entry's file: the local one, else the cloud's copy saved locally first; null when neither has it.
        /// </summary>
        public async Task<string> LocateAsync(FileLocationDetails details, FileSource source)
        {
            if (_vehicleHistoryFilesLocalStorage.FileExists(details.FileName))
                return _vehicleHistoryFilesLocalStorage.GetFileFullPath(details.FileName);
            var file = source == FileSource.StopRecording ? await _cloud.DownloadStopRecordingFileAsync(details.Session, details.ActivityLogEntryId)
                : source == FileSource.FullReport ? await _cloud.DownloadFullReportFileAsync(details.Session, details.ActivityLogEntryId)
                : details.EntryType == typeof(RecordingFile) ? await _cloud.DownloadTestResultRecordingFileAsync(details.Session, details.ActivityLogEntryId)
                : await _cloud.DownloadTestResultReportFileAsync(details.Session, details.ActivityLogEntryId);
            if (file == null)
                return null;
            await _vehicleHistoryFilesLocalStorage.SaveAsync(file);
            return _vehicleHistoryFilesLocalStorage.GetFileFullPath(file.FileName);
        }
    }
}
