using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions;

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
        /// The full path of an entry's file: its own where the entry names one that is there (a report saved as CSV), else
        /// the local one by name, else the cloud's copy saved locally first; null when none has it or the cloud can't be reached.
        /// </summary>
        public async Task<string> LocateAsync(FileLocationDetails details, FileSource source)
        {
            if (Path.IsPathRooted(details.FileName) && File.Exists(details.FileName))
                return details.FileName;
            var fileName = Path.GetFileName(details.FileName);
            if (_vehicleHistoryFilesLocalStorage.FileExists(fileName))
                return _vehicleHistoryFilesLocalStorage.GetFileFullPath(fileName);
            VehicleHistoryFile file;
            try
            {
                file = source == FileSource.StopRecording ? await _cloud.DownloadStopRecordingFileAsync(details.Session, details.ActivityLogEntryId)
                    : source == FileSource.FullReport ? await _cloud.DownloadFullReportFileAsync(details.Session, details.ActivityLogEntryId)
                    : details.EntryType == typeof(RecordingFile) ? await _cloud.DownloadTestResultRecordingFileAsync(details.Session, details.ActivityLogEntryId)
                    : await _cloud.DownloadTestResultReportFileAsync(details.Session, details.ActivityLogEntryId);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is UnauthorizedCallException || ex is ApiServerException || ex is ApiUnexpectedResponseException)
            {
                return null;
            }
            if (file == null)
                return null;
            await _vehicleHistoryFilesLocalStorage.SaveAsync(file);
            return _vehicleHistoryFilesLocalStorage.GetFileFullPath(file.FileName);
        }
    }
}
