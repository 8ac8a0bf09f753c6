using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.VehicleHistorySync.LocalStorage;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Vehicle history of the connected vehicle, kept by 031's VehicleHistoryStorage: one session per VIN,
    /// created on the first entry.
    /// </summary>
    internal class VehicleHistoryStorageService : IVehicleHistoryStorageService, IVehicleHistoryLocalStorage, IVehicleHistoryFilesLocalStorage
    {
        private readonly IVehicleHistoryStorage storage;
        private readonly IModuleService moduleService;
        private readonly IXvdsClient xvdsClient;
        private string sessionVin;

        public VehicleHistoryStorageService(IModuleService moduleService, IXvdsClient xvdsClient)
        {
            this.moduleService = moduleService;
            this.xvdsClient = xvdsClient;
            var paths = VehicleHistoryPaths.GetInstance();
            var folder = Path.Combine(Paths.CommonApplicationData, "VehicleHistory");
            paths.IndexFileName = paths.IndexFileName ?? Path.Combine(folder, "ActivityLogIndex.xml");
            paths.SessionFiles = paths.SessionFiles ?? Path.Combine(folder, "Sessions");
            paths.VehicleReports = paths.VehicleReports ?? Path.Combine(folder, "Reports");
            paths.VehicleRecordings = paths.VehicleRecordings ?? Path.Combine(Paths.CommonApplicationData, "Recordings");
            Directory.CreateDirectory(paths.SessionFiles);
            storage = new VehicleHistoryStorage(paths);
        }

        public event EventHandler ActivityLogIndexFileChanged;
        public event EventHandler LogNoteAdded;
        public event EventHandler RecordingAdded;
        public event EventHandler ComponentAdded;
        public event EventHandler ClearFaultsAdded;
        public event EventHandler ScannedFaultsAdded;
        public event EventHandler FaultAdded;

        /// <summary>031's storage itself, which the plugins resolve to store their results.</summary>
        internal IVehicleHistoryStorage Storage => storage;

        public List<VehicleHistorySessionSummary> VehicleHistorySessionSummaries => storage.VehicleHistorySessionSummaries;

        public bool ViewingCurrentSession { get; set; }

        public VehicleHistorySession GetCurrentSession()
        {
            EnsureSession();
            return storage.GetCurrentSession();
        }

        public void AddLogNote(string logContent)
        {
            EnsureSession();
            storage.AddLogNote(logContent);
            Raise(LogNoteAdded);
        }

        public void UpdateLogNote(VehicleHistoryLogNote logNote)
        {
            storage.UpdateLogNote(logNote);
            Raise(LogNoteAdded);
        }

        /// <summary>
        /// A new session for the vehicle now connected, with its modules as components.
        /// </summary>
        public void CreateSession()
        {
            sessionVin = moduleService.Vin ?? string.Empty;
            storage.CreateSession(sessionVin, moduleService.UnitNumber, null, GetComponents());
            Raise(ComponentAdded);
            Raise(ActivityLogIndexFileChanged);
        }

        public void AddFullReportData(string filename)
        {
            EnsureSession();
            storage.AddFullReportData(filename);
            Raise(ActivityLogIndexFileChanged);
        }

        public void DeleteSession(string sessionId)
        {
            storage.DeleteSession(sessionId, out _);
            Raise(ActivityLogIndexFileChanged);
        }

        public void DeleteAllSessions(string vin)
        {
            storage.DeleteAllSessionsByVin(vin, out _);
            Raise(ActivityLogIndexFileChanged);
        }

        public VehicleHistorySession GetSession(string sessionId)
        {
            var summary = VehicleHistorySessionSummaries.FirstOrDefault(s => s.SessionId == sessionId);
            return summary == null ? null : storage.GetSession(summary.Filename);
        }

        public void AddStartRecording()
        {
            EnsureSession();
            storage.AddStartRecording();
        }

        public void AddStopRecording(string recordingFileName, TimeSpan duration)
        {
            EnsureSession();
            storage.AddStopRecording(recordingFileName, duration);
            Raise(RecordingAdded);
        }

        public void AddTestResult(VehicleHistoryTestResult vehicleHistoryTest)
        {
            EnsureSession();
            storage.AddTestResult(vehicleHistoryTest);
            Raise(ActivityLogIndexFileChanged);
        }

        public void AddClearFaults(IEnumerable<IXvdsFaultCode> faultCodes)
        {
            EnsureSession();
            storage.AddClearFaults(FaultComponents(faultCodes));
            Raise(ClearFaultsAdded);
        }

        public void RebuildActivityLogIndexFile()
        {
            storage.RebuildIndexFile();
            Raise(ActivityLogIndexFileChanged);
        }

        public void AddLifeTripData(IEnumerable<VehicleHistoryComponent> components)
        {
            EnsureSession();
            storage.AddLifeTripData(components);
            Raise(ActivityLogIndexFileChanged);
        }

        public void LoadSummaries() => storage.LoadSummaries();

        public void AddChangeParameter(VehicleHistoryChangeParameter param)
        {
            EnsureSession();
            storage.AddChangeParameter(param);
            Raise(ActivityLogIndexFileChanged);
        }

        /// <summary>
        /// Starts a session when there is none yet or the VIN changed.
        /// </summary>
        private void EnsureSession()
        {
            if (sessionVin == null || sessionVin != (moduleService.Vin ?? string.Empty))
            {
                CreateSession();
            }
        }

        public System.Threading.Tasks.Task WriteFaultCodes(string vin, IEnumerable<IXvdsFaultCode> faultCodes, bool scanned) => System.Threading.Tasks.Task.Run(() =>
        {
            EnsureSession();
            var components = FaultComponents(faultCodes);
            if (scanned)
            {
                storage.AddScannedFaults(components);
                Raise(ScannedFaultsAdded);
            }
            else
            {
                storage.AddReceivedFaults(components);
                Raise(FaultAdded);
            }
        });

        public System.Threading.Tasks.Task WriteManufacturerFaultCodes(string vin, IEnumerable<IXvdsFaultCode> faultCodes) => System.Threading.Tasks.Task.Run(() =>
        {
            EnsureSession();
            storage.AddReceivedFaults(new List<VehicleHistoryComponent> { FaultComponent("OEM", faultCodes) });
            Raise(FaultAdded);
        });

        private List<VehicleHistoryComponent> FaultComponents(IEnumerable<IXvdsFaultCode> faultCodes) =>
            faultCodes.GroupBy(f => f.Module).Select(g => FaultComponent(moduleService.GetModuleDescription(g.Key), g)).ToList();

        private static VehicleHistoryComponent FaultComponent(string description, IEnumerable<IXvdsFaultCode> faultCodes) => new VehicleHistoryComponent(description)
        {
            Faults = faultCodes.Select(f => new VehicleHistoryFault
            {
                IsPid = f.IsPid, IsActive = f.IsActive, Id = f.Id.Value, IdType = f.IdType.Value, Description = f.Description, Fmi = f.Fmi.Value, FmiDescription = f.FmiDescription.Value,
                Ftb = f.Ftb.Value, FtbDescription = f.FtbDescription.Value, Count = f.Occurrences.Value, State = f.Status.Value,
                ReportingEcuProtocol = f.ReportingEcuProtocol.Value, ReportingEcuSourceAddress = f.ReportingEcuSourceAddress.Value
            }).ToList()
        };

        private List<VehicleHistoryComponent> GetComponents()
        {
            return xvdsClient.Modules.Select(m => new VehicleHistoryComponent(moduleService.GetModuleDescription(m))).ToList();
        }

        private void Raise(EventHandler handler) => handler?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The local store the cloud sync reads: there once the index file is.
        /// </summary>
        public bool Exists => File.Exists(storage.GetActivityLogIndexFilePath());

        public List<VehicleHistorySessionSummary> ReadVehicleHistorySessionSummaries()
        {
            storage.LoadSummaries();
            return VehicleHistorySessionSummaries;
        }

        /// <summary>
        /// Every session file; one that can't be read is marked read-failed, one that reads as nonsense corrupt.
        /// </summary>
        public VehicleHistorySessionReadResult ReadVehicleHistorySessions()
        {
            var result = new VehicleHistorySessionReadResult();
            foreach (var summary in ReadVehicleHistorySessionSummaries().ToList())
            {
                try
                {
                    result.Sessions.Add(storage.GetSession(summary.Filename));
                }
                catch (IOException ex)
                {
                    storage.MarkReadFailed(summary.SessionId);
                    result.Failures.Add(new VehicleHistorySessionReadFailure(summary, VehicleHistorySessionReadFailureType.FileRead, ex));
                }
                catch (Exception ex)
                {
                    storage.MarkCorrupt(summary.SessionId);
                    result.Failures.Add(new VehicleHistorySessionReadFailure(summary, VehicleHistorySessionReadFailureType.CorruptFile, ex));
                }
            }
            return result;
        }

        /// <summary>
        /// Report files are in the reports folder, everything else (recordings) in the recordings folder.
        /// </summary>
        public string GetFileFullPath(string fileName)
        {
            var paths = VehicleHistoryPaths.GetInstance();
            var report = Path.Combine(paths.VehicleReports, fileName);
            return File.Exists(report) ? report : Path.Combine(paths.VehicleRecordings, fileName);
        }

        public bool FileExists(string fileName) => File.Exists(GetFileFullPath(fileName));

        public async System.Threading.Tasks.Task SaveAsync(VehicleHistoryFile vehicleHistoryFile)
        {
            var path = GetFileFullPath(vehicleHistoryFile.FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
                await file.WriteAsync(vehicleHistoryFile.Contents, 0, vehicleHistoryFile.Contents.Length);
        }

        public bool DataSyncInProgress { get; set; }

        public List<List<VehicleHistorySessionSummary>> SessionSummaries { get; private set; } = new List<List<VehicleHistorySessionSummary>>();

        /// <summary>
        /// The sessions the filter picks, each with its start and end, last distance and faults read from its file.
        /// </summary>
        public bool LoadVehicleSummaryGroups(string filter, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy filterBy, DateTime? startDate, DateTime? endDate)
        {
            try
            {
                storage.LoadSummaries();
                var today = DateTime.Today;
                var week = today.AddDays(-(int)today.DayOfWeek);
                var (from, to) = filterBy != Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Date ? (DateTime.MinValue, DateTime.MaxValue)
                    : filter == HdsConstants.ThisWeek ? (week, DateTime.MaxValue)
                    : filter == HdsConstants.LastWeek ? (week.AddDays(-7), week)
                    : filter == HdsConstants.Calendar ? (new DateTime(today.Year, today.Month, 1), DateTime.MaxValue)
                    : filter == HdsConstants.Last30Days ? (today.AddDays(-30), DateTime.MaxValue)
                    : filter == HdsConstants.Last90Days ? (today.AddDays(-90), DateTime.MaxValue)
                    : filter == HdsConstants.ThisYear ? (new DateTime(today.Year, 1, 1), DateTime.MaxValue)
                    : filter == HdsConstants.LastYear ? (new DateTime(today.Year - 1, 1, 1), new DateTime(today.Year, 1, 1))
                    : (startDate ?? DateTime.MinValue, endDate?.AddDays(1) ?? DateTime.MaxValue);
                SessionSummaries = VehicleHistorySessionSummaries.Where(s => filterBy == Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Date
                        ? s.CreationDate >= from && s.CreationDate < to
                        : filter == null || filter == (filterBy == Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.UnitNumber ? s.UnitNumber : s.Vin))
                    .Select((s, i) =>
                    {
                        var entries = storage.GetSession(s.Filename).Entries;
                        var faults = entries.SelectMany(e => (e as VehicleHistory.Data.Entries.VehicleHistoryReceivedFaultsEntry)?.ModuleFaults ?? (e as VehicleHistory.Data.Entries.VehicleHistoryScannedComponentsEntry)?.ModuleFaults
                            ?? new List<VehicleHistoryComponent>()).SelectMany(c => c.Faults ?? new List<VehicleHistoryFault>()).ToList();
                        var distance = entries.OfType<VehicleHistory.Data.Entries.VehicleHistoryLifeTripDataEntry>().SelectMany(e => e.TripData ?? new List<VehicleHistoryComponent>())
                            .SelectMany(c => c.Datapoints ?? new List<VehicleHistoryDatapoint>()).LastOrDefault(d => d.Description?.IndexOf("distance", StringComparison.OrdinalIgnoreCase) >= 0);
                        s.id = i;
                        s.start_time_utc = s.CreationDate.ToUniversalTime().ToString("o");
                        s.end_time_utc = (entries.LastOrDefault()?.CreationDate ?? s.CreationDate).ToUniversalTime().ToString("o");
                        s.DistMetric = distance?.MetricValue;
                        s.DistImperial = distance?.EnglishValue;
                        s.DtcCount = faults.Count;
                        s.DTCStatus = faults.Any(f => f.IsActive) ? "1" : faults.Any() ? "2" : "0";
                        return new List<VehicleHistorySessionSummary> { s };
                    }).ToList();
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is System.Xml.XmlException)
            {
                return false;
            }
            finally
            {
                DataSyncInProgress = false;
            }
        }

        /// <summary>
        /// Year and make decoded from the VIN; the model is not in it.
        /// </summary>
        public Dorvodor.Hds.Common.Entities.VehicleInformation GetVehicleInformation(int? id, string vin) =>
            new Dorvodor.Hds.Common.Entities.VehicleInformation { name = new Dorvodor.Hds.Common.Entities.VehicleName { year = new Dorvodor.Vehicle.Vin(vin).GetModelYear(), make = new Dorvodor.Vehicle.Vin(vin).GetManufacturer() } };
    }
}
