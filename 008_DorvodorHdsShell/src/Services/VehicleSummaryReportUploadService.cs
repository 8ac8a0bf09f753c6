using System.IO;
using System.Threading;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    internal class VehicleSummaryReportUploadService : IVehicleSummaryReportUploadService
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
    }
}
