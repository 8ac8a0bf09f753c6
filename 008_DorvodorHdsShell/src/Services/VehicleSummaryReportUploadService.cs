using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    internal class VehicleSummaryReportUploadService : IVehicleSummaryReportUploadService, IVehicleSummaryReportCleanupService
    {
        /// <summary>
        /// File System Watcher object to trace the file system and upload the files
        /// </summary>
        private readonly FileSystemWatcher _fileWatcher;

        /// <summary>
        /// Cylato web service object used for the authentication
        /// </summary>
        private readonly ICylatoWebService _ect2WebService;

        /// <summary>
        /// Mutex used for the upload
        /// </summary>
        private Mutex _mutex;

        private readonly IVehicleSummaryServiceWrapper _vehicleSummaryService;

        private readonly IDalnemexOccServiceWrapper _occService;

        private readonly ISettingsService _settingsService;

        private readonly ILogService _logService;

        private readonly VehicleHealthReportUploadLock _uploadLock;

        /// <summary>
        /// The folder the health reports are written to; uploaded ones move to its Uploaded folder.
        /// </summary>
        private readonly string _folder;

        public VehicleSummaryReportUploadService(ICylatoWebService ect2WebService, IVehicleSummaryServiceWrapper vehicleSummaryService, IDalnemexOccServiceWrapper occService,
            ISettingsService settingsService, ILogService logService, VehicleHealthReportUploadLock uploadLock, string folder)
        {
            _ect2WebService = ect2WebService;
            _vehicleSummaryService = vehicleSummaryService;
            _occService = occService;
            _settingsService = settingsService;
            _logService = logService;
            _uploadLock = uploadLock;
            _folder = folder;
            _fileWatcher = new FileSystemWatcher();
        }

        private string UploadedFolder => Path.Combine(_folder, "Uploaded");

        /// <summary>
        /// Removes the old reports, uploads the ones left from earlier runs and then each new one once its generation has finished.
        /// </summary>
        public void Start()
        {
            _mutex = _uploadLock.UploadMutex;
            Directory.CreateDirectory(UploadedFolder);
            DeleteOldVehicleSummaryReports();
            var pending = Directory.GetFiles(_folder, "*.xml");
            _fileWatcher.Path = _folder;
            _fileWatcher.Filter = "*.xml";
            _fileWatcher.Created += (s, e) => Task.Run(() =>
            {
                _uploadLock.WaitForHealthReportGenerationCompletion(60000);
                Upload(e.FullPath);
            });
            _fileWatcher.EnableRaisingEvents = true;
            Task.Run(() =>
            {
                foreach (var file in pending)
                    Upload(file);
            });
        }

        /// <summary>
        /// Sends one report to the VehicleSummary and Cylato services, and to OCC when the user chose so; moves it to
        /// Uploaded when both took it.
        /// </summary>
        internal bool Upload(string path)
        {
            _mutex.WaitOne();
            try
            {
                if (!File.Exists(path))
                    return false;

                var content = File.ReadAllText(path);
                var user = XDocument.Parse(content).Root?.Element("UserInfo");
                int.TryParse((string)user?.Attribute("PlatformId"), out var productId);
                var uploaded = _vehicleSummaryService.UploadHealthReport(content, productId, (string)user?.Attribute("ToolId"));
                uploaded &= _ect2WebService.UploadVehicleSummaryReport(path);
                if (_settingsService?.UploadToOnCommand == true)
                    _logService.WriteLine("OCC SubmitVHR {0}: {1}", path, _occService.SubmitVhr(path));

                if (uploaded)
                    File.Move(path, Path.Combine(UploadedFolder, Path.GetFileName(path)));
                return uploaded;
            }
            catch (Exception ex)
            {
                _logService.WriteError("VehicleSummaryReportUploadService.Upload " + path, ex);
                return false;
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Deletes the reports, uploaded or not, older than MaxDaysToKeepVehicleSummaryReports days.
        /// </summary>
        public void DeleteOldVehicleSummaryReports()
        {
            var oldest = DateTime.Now.AddDays(-Settings.Default.MaxDaysToKeepVehicleSummaryReports);
            foreach (var file in Directory.GetFiles(_folder).Concat(Directory.GetFiles(UploadedFolder)).Where(f => File.GetLastWriteTime(f) < oldest))
                File.Delete(file);
        }

        public void DeleteVehicleSummaryReport(string filename)
        {
            File.Delete(Path.Combine(_folder, filename));
            File.Delete(Path.Combine(UploadedFolder, filename));
        }
    }
}
