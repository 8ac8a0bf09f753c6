/*
 * Records diagnostic sessions as one XML file per session, plus a shared index XML file holding
 * one summary node per session, and reads, summarises, marks and deletes them. CreateSession sets
 * up the shared state: the in-memory session document, its root element, its file path, and the
 * current id, VIN, unit number and platform info. It also appends an index node for the new
 * session. Every Add method then appends an entry element to that document and rewrites the whole
 * session file, and some also raise a count on the index node and on the matching in-memory
 * summary. GetSession parses a session file back into typed entries, which RebuildIndexFile and
 * the lazy count getters use to derive counts. When sessions are organised by VIN, session, report
 * and recording files sit in a per-VIN subfolder named by GetVinAsSafeDirectoryName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Dorvodor.VehicleHistory.Data.Entries;
using Dorvodor.VehicleHistory.Data.Properties;

namespace Dorvodor.VehicleHistory.Data
{
    /// <summary>
    /// CreateSession must run before any Add method, SaveScannedComponentsDetail,
    /// GetScannedComponents or UpdateLogNote, because those dereference the session document and
    /// root fields that only CreateSession assigns. An instance tracks one current session at a
    /// time, and a later CreateSession replaces it.
    /// </summary>
    public class VehicleHistoryStorage : IVehicleHistoryStorage
    {
        /// <summary>
        /// Counts the first try too, so at most four sleeps happen between tries, about one second
        /// in all, before the last IOException is rethrown.
        /// </summary>
        const int MaxFileWriteAttempts = 5;
        /// <summary>
        /// Base delay in milliseconds, multiplied by the attempt number plus one.
        /// </summary>
        const int FileWriteAttemptDelay = 100;

        /// <summary>
        /// Writes the document to the file, retrying when opening or writing throws IOException,
        /// such as a sharing violation. Serialising into memory first means a document that fails
        /// to serialise throws before the file is opened and truncated, and each retry copies the
        /// same bytes without serialising again. Exceptions other than IOException leave on the
        /// first attempt.
        /// </summary>
        void SafeSaveXmlDocument(XmlDocument document, string filePath)
        {
            using (var tempStream = new MemoryStream()) 
            {
                // save to memory first.
                document.Save(tempStream);
                tempStream.Position = 0;

                // reattempt file access if somehow blocked by another process.
                IOException lastException = null;
                for (int  attempt= 0; attempt < MaxFileWriteAttempts; attempt++)
                {
                    try
                    {
                        // FileMode.Create truncates an existing file, and FileShare.None keeps
                        // other readers and writers out while the copy runs. If another process
                        // holds the file, the open throws IOException and the loop tries again.
                        using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            var buffer = new byte[4096];
                            // Rewound on every attempt because a failed earlier attempt may
                            // already have read part of the memory stream.
                            tempStream.Position = 0;
                            int bytesRead;
                            while ((bytesRead = tempStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fileStream.Write(buffer, 0, bytesRead);
                            }
                            fileStream.Flush();
                        }
                        // Success leaves here; only the path where every attempt failed reaches
                        // the rethrow below.
                        return;
                    }
                    catch (IOException ex)
                    {
                        lastException = ex;
                        // No sleep follows the final failed attempt, so the rethrow comes straight
                        // after it.
                        if (attempt < MaxFileWriteAttempts - 1)
                        {
                            // Progressive backoff: 100ms, 200ms, 300ms, 400ms
                            System.Threading.Thread.Sleep(FileWriteAttemptDelay * (attempt + 1));
                        }
                    }
                }
                
                // If we still couldn't save, throw the last exception
                if (lastException != null)
                {
                    throw lastException;
                }
            }
        }
        /// <summary>
        /// Selects which index nodes Delete removes; ShouldDeleteSession holds the matching rule
        /// for each value.
        /// </summary>
        enum DeleteType
        {
            Session,
            AllByVin,
            AllByUnitNumber,
        }

        #region XML node names
        /// <summary>
        /// These names are shared by the session files and the index file, so renaming any of them
        /// stops files already on disk from being read.
        /// </summary>
        const string ActiveFaults = "ActiveFaults";
        const string ActivityLogEntry = "ActivityLogEntry";
        const string ActivityLogIndexFileRootName = "ActivityLogSessions";
        const string ActivityLogRootName = "ActivityLogs";
        const string ApplicationName = "ApplicationName";
        const string Channel = "Channel";
        const string ClearFaults = "ClearFaults";
        const string Component = "Component";
        const string ComponentDetail = "ComponentDetail";
        const string ComponentName = "ComponentName";
        /// <summary>
        /// The lowercase name is only looked for as the first child of index Session nodes; session
        /// files and index nodes written by AddSession use the Pascal-case and ComponentsSummaries
        /// names instead.
        /// </summary>
        const string ComponentsCamelCase = "components";
        const string ComponentsPascalCase = "Components";
        const string ComponentsSummaries = "ComponentsSummaries";
        /// <summary>
        /// Attribute names that MarkCorrupt and MarkReadFailed set to True on an index Session
        /// node; LoadSummaries hides any node carrying either one.
        /// </summary>
        const string CorruptFileMark = "corruptFileOnSyncToCloud";
        const string Count = "Count";
        const string CreationDate = "CreationDate";
        const string CreationDateTime = "CreationDateTime";
        const string Datapoint = "Datapoint";
        /// <summary>
        /// A format string, not a node name: the en-US general pattern writes date and time with
        /// whole seconds, so timestamps read back without fractional seconds.
        /// </summary>
        const string DateTimeFormat = "G";
        const string Description = "Description";
        const string Duration = "Duration";
        const string EnglishOldValue = "EnglishOldValue";
        const string EnglishNewValue = "EnglishNewValue";
        const string EnglishUnits = "EnglishUnits";
        const string EnglishValue = "EnglishValue";
        const string Fault = "Fault";
        const string FaultDescription = "FaultDescription";
        const string FileName = "FileName";
        const string Fmi = "Fmi";
        const string FmiDescription = "FmiDescription";
        const string Ftb = "Ftb";
        const string FtbDescription = "FtbDescription";
        const string Id = "Id";
        const string IdType = "IdType";
        const string IsActive = "IsActive";
        const string IsPid = "IsPid";
        const string LogNote = "LogNote";
        const string LogNoteCount = "LogNoteCount";
        private const string MetricOldValue = "MetricOldValue";
        private const string MetricNewValue = "MetricNewValue";
        const string MetricUnits = "MetricUnits";
        const string MetricValue = "MetricValue";
        const string ModuleDescription = "ModuleDescription";
        const string PlatformInfo = "PlatformInfo";
        const string Protocol = "Protocol";
        const string ReadFailedMark = "readFailedOnSyncToCloud";
        const string ReceivedFaults = "ReceivedFaults";
        const string Recording = "Recording";
        const string RecordingCount = "RecordingCount";
        const string Report = "Report";
        const string ReportCount = "ReportCount";
        const string ReportingEcuProtocol = "ReportingEcuProtocol";
        const string ReportingEcuSourceAddress = "ReportingEcuSourceAddress";
        const string ResultDescription = "ResultDescription";
        const string ScannedFaults = "ScannedFaults";
        const string Session = "Session";
        const string SessionId = "SessionId";
        const string SourceAddress = "SourceAddress";
        const string State = "State";
        const string TestDescription = "TestDescription";
        const string Type = "Type";
        const string UnitNumber = "UnitNumber";
        const string Vin = "Vin";
        #endregion
        
        /// <summary>
        /// The session document currently being written; CreateSession assigns it, and it is
        /// rewritten to activityLogFilePath after every change.
        /// </summary>
        XmlDocument xmlDocument;
        /// <summary>
        /// Root element of xmlDocument; every entry element is appended to it as a direct child,
        /// which GetSession relies on when it walks entries.
        /// </summary>
        XmlElement rootNode;
        string activityLogFilePath;

        /// <summary>
        /// Id of the session CreateSession last started; the index helpers look up the Session node
        /// and the in-memory summary by this value.
        /// </summary>
        string currentSessionId;
        string currentVin;
        string currentUnitNumber;
        string currentPlatformInfo;
        private readonly VehicleHistoryPaths paths;
        /// <summary>
        /// When true, session, report and recording files go into a subfolder per VIN, and session
        /// matching in ShouldDeleteSession also compares the VIN.
        /// </summary>
        private readonly bool organizeSessionsByVin;

        /// <summary>
        /// A fixed culture, so timestamps written on a machine with one regional setting parse the
        /// same way on another.
        /// </summary>
        static readonly CultureInfo EngUsCulture = CultureInfo.GetCultureInfo("en-US");
        /// <summary>
        /// Serialises access to the current session document and to the index file: the
        /// session-writing methods and GetCurrentSession take it, and so do the index operations
        /// LoadSummaries, RebuildIndexFile, Delete and MarkCorrupt/MarkReadFailed.
        /// </summary>
        private object lockerObj = new object();
        /// <summary>
        /// Flat layout: every session file sits directly in the session folder next to the index.
        /// </summary>
        public VehicleHistoryStorage(VehicleHistoryPaths vehicleHistoryPaths) : this(vehicleHistoryPaths, false)
        {
        }

        public VehicleHistoryStorage(VehicleHistoryPaths vehicleHistoryPaths, bool organizeSessionsByVin)
        {
            paths = vehicleHistoryPaths;
            this.organizeSessionsByVin = organizeSessionsByVin;
            // Starts empty; nothing is read from disk until LoadSummaries or CreateSession runs.
            VehicleHistorySessionSummaries = new List<VehicleHistorySessionSummary>();
        }

        /// <summary>
        /// LoadSummaries replaces this list as a whole, while Delete removes items from it and the
        /// count helpers edit items in place, so a caller holding the list sees those edits only
        /// until the next reload.
        /// </summary>
        public List<VehicleHistorySessionSummary> VehicleHistorySessionSummaries { get; private set; }

        /// <summary>
        /// Re-reads the current session from its file, not from xmlDocument, so it reflects only
        /// what the last save wrote. Before CreateSession there is no current id, so there is no
        /// session file to read.
        /// </summary>
        public VehicleHistorySession GetCurrentSession()
        {
            lock (lockerObj)
            {
                var filename = GetSessionFilePath(currentSessionId, currentVin);
                return GetSession(filename);
            }
        }

        /// <summary>
        /// Regenerates the index from the session files on disk. The old index is deleted first, so
        /// Session nodes lose any corrupt or read-failed marks, and sessions whose files can't be
        /// read are dropped. Counts are derived from each parsed session and the document is saved
        /// once at the end; VehicleHistorySessionSummaries is left as it was until LoadSummaries
        /// reads the new file.
        /// </summary>
        public void RebuildIndexFile()
        {
            lock (lockerObj) RebuildIndex();
        }

        void RebuildIndex()
        {
            var indexFilePath = GetActivityLogIndexFilePath();
            if (File.Exists(indexFilePath))
            {
                File.Delete(indexFilePath);
            }

            CreateIndexFile();

            var indexDocument = new XmlDocument();
            indexDocument.Load(indexFilePath);
            // The first element child is the root written by CreateIndexFile; the XML declaration
            // is not an element, so it is skipped.
            var indexFileRootNode = indexDocument.ChildNodes.OfType<XmlElement>().FirstOrDefault();

            var sessionPaths = new List<string>();
            // This local shadows the field, which is why the field is reached through this.paths.
            // In the VIN layout only the subfolders are scanned, because session files sit one
            // level down; otherwise the session folder itself is scanned.
            var paths = organizeSessionsByVin 
                ? Directory.GetDirectories(this.paths.SessionFiles) 
                : new[] { this.paths.SessionFiles };

            foreach (var path in paths)
            {
                var files = Directory.GetFiles(path, "*.xml");
                sessionPaths.AddRange(files);
            }

            foreach (var filePath in sessionPaths)
            {
                // In the flat layout the index shares the folder with the session files, so it is
                // skipped by name.
                if (Path.GetFileName(filePath) == this.paths.IndexFileName)
                {
                    continue; // omit the index file
                }

                VehicleHistorySession session;
                // A file that fails to load or parse is left out of the index rather than stopping
                // the rebuild.
                try
                {
                    session = GetSession(filePath);
                }
                catch (Exception)
                {
                    continue;
                }

                if (session == null)
                {
                    continue;
                }

                var summary = new VehicleHistorySessionSummary
                {
                    SessionId = session.SessionId,
                    CreationDate = session.CreationDateTime,
                    Vin = session.Vin,
                    UnitNumber = session.UnitNumber,
                    PlatformInfo = session.PlatformInfo,
                };

                var logNoteCount = 0;
                var stopRecordingCount = 0;
                var fullReportCount = 0;
                var components = new List<VehicleHistoryComponentSummary>();

                foreach (var entry in session.Entries)
                {
                    if (entry is VehicleHistoryLogNoteEntry)
                    {
                        logNoteCount++;
                        continue;
                    }

                    // A later ScannedComponents entry replaces the list taken from an earlier one,
                    // so the summary holds the modules of the last scan; with no such entry the
                    // list stays empty.
                    if (entry is VehicleHistoryScannedComponentsEntry)
                    {
                        components = ((VehicleHistoryScannedComponentsEntry)entry).Components
                            .Select(x => x.GetComponentSummary()).ToList();
                        continue;
                    }

                    if (entry is VehicleHistoryStopRecordingEntry)
                    {
                        stopRecordingCount++;
                        continue;
                    }

                    if (entry is VehicleHistoryFullReportEntry)
                    {
                        fullReportCount++;
                        continue;
                    }

                    // Test results add to the recording and report totals only when they carry a
                    // file name, matching how AddTestResult raises the index counts. For example,
                    // one StopRecording entry plus one test result with a recording gives a
                    // RecordingCount of 2.
                    if (entry is VehicleHistoryTestResultEntry)
                    {
                        var testResult = ((VehicleHistoryTestResultEntry)entry).TestResult;
                        if (testResult != null)
                        {
                            if (testResult.Recording != null && !string.IsNullOrEmpty(testResult.Recording.FileName))
                            {
                                stopRecordingCount++;
                            }

                            if (testResult.Report != null && !string.IsNullOrEmpty(testResult.Report.FileName))
                            {
                                fullReportCount++;
                            }
                        }
                    }
                }

                summary.LogNoteCount = logNoteCount;
                summary.RecordingCount = stopRecordingCount;
                summary.ReportCount = fullReportCount;
                summary.ComponentsSummaries = components;

                // AddSession only appends to the in-memory index root; nothing reaches disk until
                // the save after the loop.
                AddSession(indexDocument, indexFileRootNode, summary);
            }

            indexDocument.Save(indexFilePath);
        }

        /// <summary>
        /// Reads every summary from the index file on disk, first creating an empty index when none
        /// exists.
        /// </summary>
        public void LoadSummaries()
        {
            lock (lockerObj) LoadSummaries(null);
        }

        /// <summary>
        /// With a root node supplied, summaries are built from that already-loaded document, which
        /// lets AddSessionSummaryToIndexFile refresh the list without reading the file again.
        /// Without one, the index is loaded from disk, and an XML parse failure becomes a
        /// VehicleHistoryException with the IndexFileCorrupt code.
        /// </summary>
        void LoadSummaries(XmlElement indexFileRootNode)
        {
            if (indexFileRootNode == null)
            {
                var document = new XmlDocument();

                string filePath = GetActivityLogIndexFilePath();
                if (!File.Exists(filePath))
                {
                    CreateIndexFile();
                }

                try
                {
                    document.Load(filePath);
                }
                catch (XmlException ex)
                {
                    throw new VehicleHistoryException(Resources.IndexFileCorrupt, ex, VehicleHistoryErrorCode.IndexFileCorrupt);
                }

                indexFileRootNode = document.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            }
            
            // Nodes marked corrupt or read-failed are left out. LoadSessionSummary may write
            // missing counts back to the index, so loading can also save the index file.
            VehicleHistorySessionSummaries = indexFileRootNode.ChildNodes.OfType<XmlElement>()
                .Where(x => !x.HasAttribute(CorruptFileMark) && !x.HasAttribute(ReadFailedMark)).Select(x => LoadSessionSummary(x))
                .ToList();
        }
        
        /// <summary>
        /// Builds one summary from an index Session node. CreationDateTime, SessionId, Vin and
        /// LogNoteCount must be present or this throws, while a missing unit number or platform
        /// info becomes null. The file path is derived, not stored: in the VIN layout, Vin "AB C"
        /// and SessionId "s1" map to the session folder, then AB_C, then s1.xml.
        /// </summary>
        VehicleHistorySessionSummary LoadSessionSummary(XmlElement parentNode)
        {
            var date = GetDateTimeFromString(parentNode.Attributes[CreationDateTime].Value);
            var id = parentNode.Attributes[SessionId].Value;
            var vin = parentNode.Attributes[Vin].Value;
            var unitNumber = parentNode.HasAttribute(UnitNumber) ? parentNode.Attributes[UnitNumber].Value : null;
            var platformInfo = parentNode.HasAttribute(PlatformInfo) ? parentNode.Attributes[PlatformInfo].Value : null;

            var filename = GetSessionFilePath(id, vin);

            return new VehicleHistorySessionSummary
            {
                Filename = filename,
                Vin = vin,
                UnitNumber = unitNumber,
                PlatformInfo = platformInfo,
                SessionId = id,
                LogNoteCount = int.Parse(parentNode.Attributes[LogNoteCount].Value),
                RecordingCount = GetRecordingCount(parentNode, id, vin),
                ReportCount = GetReportCount(parentNode, id, vin),
                CreationDate = date,
                Components = GetSessionSummaryComponents(parentNode),
                ComponentsSummaries = GetComponentsSummaries(parentNode),
            };
        }

        /// <summary>
        /// Returns component names only when the node's first child is the lowercase components
        /// element. AddSession always puts ComponentsSummaries first, so nodes it writes give null
        /// here and their modules come from GetComponentsSummaries.
        /// </summary>
        static List<string> GetSessionSummaryComponents(XmlElement node)
        {
            return node.HasChildNodes && node.FirstChild.Name == ComponentsCamelCase
                ? node[ComponentsCamelCase].ChildNodes.OfType<XmlElement>().Select(x => x.InnerText).ToList()
                : null;
        }

        /// <summary>
        /// Reads the component summaries when ComponentsSummaries is the first child. Description
        /// is required on every Component. SourceAddress and Channel are parsed as integers only
        /// when present, so a missing attribute gives null rather than 0.
        /// </summary>
        static List<VehicleHistoryComponentSummary> GetComponentsSummaries(XmlElement node)
        {
            return node.HasChildNodes && node.FirstChild.Name == ComponentsSummaries
                ? node[ComponentsSummaries].ChildNodes.OfType<XmlElement>().Select(x => new VehicleHistoryComponentSummary
                {
                    Description = x.Attributes[Description].Value,
                    SourceAddress = x.HasAttribute(SourceAddress) ? (int?)int.Parse(x.Attributes[SourceAddress].Value) : null,
                    Protocol = x.HasAttribute(Protocol) ? x.Attributes[Protocol].Value : null,
                    Channel = x.HasAttribute(Channel) ? (int?)int.Parse(x.Attributes[Channel].Value) : null,
                    ApplicationName = x.HasAttribute(ApplicationName) ? x.Attributes[ApplicationName].Value : null,
                }).ToList()
                : null;
        }

        /// <summary>
        /// Returns the stored count when the attribute exists. Otherwise the session file is parsed
        /// and StopRecording entries plus test results with a recording file are counted; the count
        /// is written to the node and the whole index is saved, so each node is scanned only once.
        /// If the session can't be read, 0 is returned and nothing is written, so the next load
        /// tries again.
        /// </summary>
        int GetRecordingCount(XmlElement parentNode, string sessionId, string vin)
        {
            if (parentNode.HasAttribute(RecordingCount))
            {
                return int.Parse(parentNode.Attributes[RecordingCount].Value);
            }

            // Created up front but appended only after a successful count.
            var attribute = parentNode.OwnerDocument.CreateAttribute(RecordingCount);

            VehicleHistorySession session;
            try
            {
                session = GetSession(GetSessionFilePath(sessionId, vin));
            }
            catch
            {
                return 0;
            }

            var count = 0;
            foreach (var entry in session.Entries)
            {
                var entryTestResult = (entry as VehicleHistoryTestResultEntry);
                if ((entryTestResult != null && entryTestResult.TestResult != null
                     && entryTestResult.TestResult.Recording != null && !string.IsNullOrEmpty(entryTestResult.TestResult.Recording.FileName))
                    || entry is VehicleHistoryStopRecordingEntry)
                {
                    count++;
                }
            }

            // Saves the node's owner document, which is the index loaded by LoadSummaries or
            // passed in by AddSessionSummaryToIndexFile, back to the index path.
            attribute.Value = count.ToString();
            parentNode.Attributes.Append(attribute);
            var filePath = GetActivityLogIndexFilePath();
            parentNode.OwnerDocument.Save(filePath);

            return count;
        }

        /// <summary>
        /// Same lazy scheme as GetRecordingCount, here counting FullReport entries plus test
        /// results that carry a report file name.
        /// </summary>
        int GetReportCount(XmlElement parentNode, string sessionId, string vin)
        {
            if (parentNode.HasAttribute(ReportCount))
            {
                return int.Parse(parentNode.Attributes[ReportCount].Value);
            }

            var attribute = parentNode.OwnerDocument.CreateAttribute(ReportCount);

            VehicleHistorySession session = null;
            try
            {
                session = GetSession(GetSessionFilePath(sessionId, vin));
            }
            catch
            {
                return 0;
            }

            var count = 0;
            foreach (var entry in session.Entries)
            {
                var entryTestResult = (entry as VehicleHistoryTestResultEntry);
                if ((entryTestResult != null && entryTestResult.TestResult != null
                     && entryTestResult.TestResult.Report != null && !string.IsNullOrEmpty(entryTestResult.TestResult.Report.FileName))
                    || entry is VehicleHistoryFullReportEntry)
                {
                    count++;
                }
            }

            attribute.Value = count.ToString();
            parentNode.Attributes.Append(attribute);
            var filePath = GetActivityLogIndexFilePath();
            parentNode.OwnerDocument.Save(filePath);

            return count;
        }

        static string GetCurrentDateTimeString()
        {
            return GetDateTimeString(DateTime.Now);
        }

        /// <summary>
        /// Empty or unparseable text gives DateTime.MinValue instead of an exception, so one bad
        /// timestamp does not stop a session or summary from loading. AssumeLocal treats the text
        /// as local time, matching GetCurrentDateTimeString, which writes DateTime.Now.
        /// </summary>
        static DateTime GetDateTimeFromString(string dateTime)
        {
            if (string.IsNullOrEmpty(dateTime))
            {
                return DateTime.MinValue;
            }

            try
            {
                return DateTime.Parse(dateTime, EngUsCulture, DateTimeStyles.AssumeLocal);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        static string GetDateTimeString(DateTime dateTime)
        {
            return dateTime.ToString(DateTimeFormat, EngUsCulture);
        }

        /// <summary>
        /// Writes minutes:seconds, or hours:minutes:seconds when the Hours component is above zero,
        /// without zero padding. For example, 65 seconds becomes "1:5" and 3725 seconds becomes
        /// "1:2:5"; GetTimeSpanDuration reads both shapes back.
        /// </summary>
        static string GetDurationString(TimeSpan duration)
        {
            return duration.Hours <= 0
                ? string.Format("{0}:{1}", duration.Minutes, duration.Seconds)
                : string.Format("{0}:{1}:{2}", duration.Hours, duration.Minutes, duration.Seconds);
        }

        /// <summary>
        /// Parses text written by GetDurationString. Empty parts are dropped before counting, so
        /// "1:5" gives 1 minute 5 seconds and "1:2:5" gives 1 hour 2 minutes 5 seconds. Null, a
        /// single part, more than three parts or any non-number gives TimeSpan.Zero.
        /// </summary>
        static TimeSpan GetTimeSpanDuration(string duration)
        {
            var result = TimeSpan.Zero;
            try
            {
                var durationParts = duration == null 
                    ? new List<string>()
                    : duration.Split(':').Where(x => !string.IsNullOrEmpty(x)).ToList();

                switch (durationParts.Count)
                {
                    case 2: // hours are missing
                        result = new TimeSpan(0, int.Parse(durationParts[0]), int.Parse(durationParts[1]));
                        break;
                    case 3: // all fields are set
                        result = new TimeSpan(int.Parse(durationParts[0]), int.Parse(durationParts[1]),
                            int.Parse(durationParts[2]));
                        break;
                }
            }
            catch
            {
                // bad input
            }

            return result;
        }

        /// <summary>
        /// The index sits directly in the session folder in both layouts, never in a VIN subfolder.
        /// </summary>
        public string GetActivityLogIndexFilePath()
        {
            return Path.Combine(paths.SessionFiles, paths.IndexFileName);
        }

        /// <summary>
        /// Delete collects per-file failures in exceptions instead of throwing them, so callers
        /// check the list afterwards.
        /// </summary>
        public void DeleteAllSessionsByVin(string vin, out List<Exception> exceptions)
        {
            lock (lockerObj) this.Delete(null, vin, null, DeleteType.AllByVin, out exceptions);
        }

        public void DeleteAllSessionsByUnitNumber(string unitNumber, out List<Exception> exceptions)
        {
            lock (lockerObj) this.Delete(null, null, unitNumber, DeleteType.AllByUnitNumber, out exceptions);
        }

        /// <summary>
        /// Matching uses the unit number alone; the per-VIN report and recording folders come from
        /// each session's own VIN.
        /// </summary>
        public void DeleteAllSessionsByUnitNumber(string vin, string unitNumber, out List<Exception> exceptions)
        {
            lock (lockerObj) this.Delete(null, vin, unitNumber, DeleteType.AllByUnitNumber, out exceptions);
        }

        public void DeleteSession(string sessionId, out List<Exception> exceptions)
        {
            lock (lockerObj) this.Delete(sessionId, null, null, DeleteType.Session, out exceptions);
        }

        /// <summary>
        /// The vin is passed on only in the VIN layout, where it both narrows the match and locates
        /// the session's folders. In the flat layout it is dropped, so matching uses the id alone.
        /// </summary>
        public void DeleteSession(string sessionId, string vin, out List<Exception> exceptions)
        {
            lock (lockerObj) this.Delete(sessionId, organizeSessionsByVin ? vin : null, null, DeleteType.Session, out exceptions);
        }

        /// <summary>
        /// For Session, the id must match, and in the VIN layout the Vin attribute must match too.
        /// For AllByVin, the Vin attribute must equal the argument in either layout. For
        /// AllByUnitNumber, the UnitNumber attribute must equal the argument, and a node without
        /// that attribute makes this throw.
        /// </summary>
        bool ShouldDeleteSession(XmlElement xmlElement, string sessionId, string vin, string unitNumber, DeleteType deleteType)
        {
            switch(deleteType)
            {
                case DeleteType.Session : 
                    return xmlElement.Attributes[SessionId].Value == sessionId &&
                       (!organizeSessionsByVin || xmlElement.Attributes[Vin].Value == vin);
                case DeleteType.AllByVin :
                    return xmlElement.Attributes[Vin].Value == vin;
                case DeleteType.AllByUnitNumber:
                    return xmlElement.Attributes[UnitNumber].Value == unitNumber;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Steps run in order: validate, load the index, remove matching nodes and save the index,
        /// then for each session drop its summary and delete its report files, recording files and
        /// session file. Because the index is saved first, a session whose files fail to delete is
        /// already gone from the index and its exception goes into the list. Failures while loading
        /// the index propagate instead of being collected.
        /// </summary>
        void Delete(string sessionId, string vin, string unitNumber, DeleteType deleteType, out List<Exception> exceptions)
        {
            exceptions = new List<Exception>();
            var indexFilePath = GetActivityLogIndexFilePath();
            var indexDocument = new XmlDocument();
            if (deleteType == DeleteType.Session)
            {
                // && binds tighter than ||, so this reads: no id, or the VIN layout without a vin.
                if (string.IsNullOrEmpty(sessionId) || organizeSessionsByVin && string.IsNullOrEmpty(vin))
                {
                    exceptions.Add(new Exception("sessionId/Vin not provided"));
                    return;
                }
            }

            indexDocument.Load(indexFilePath);
            var rootNode = indexDocument.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (rootNode == null)
            {
                exceptions.Add(new Exception("Empty index file!"));
                return;
            }

            // ToList takes the matches before any removal, because removing children while
            // enumerating the live child list would skip nodes.
            var nodesToRemove = rootNode.OfType<XmlElement>().Where(
                x => ShouldDeleteSession(x, sessionId, vin, unitNumber, deleteType)).ToList();

            foreach (var node in nodesToRemove)
            {
                rootNode.RemoveChild(node);
            }

            indexDocument.Save(indexFilePath);

            // Paths come from each removed node's own SessionId and Vin, built the same way as
            // when the session was created.
            var sessionFiles = nodesToRemove
                .Select(x => GetSessionFilePath(x.Attributes[SessionId].Value, x.Attributes[Vin].Value)).ToList();

            foreach (var sessionFile in sessionFiles)
            {
                // SingleOrDefault expects at most one summary per path. A session with no loaded
                // summary gives null, and List.Remove(null) then changes nothing.
                var summary = VehicleHistorySessionSummaries.SingleOrDefault(x => x.Filename == sessionFile);
                VehicleHistorySessionSummaries.Remove(summary);
                // A session file that is already missing is skipped, and its report and recording
                // files stay, since their names are known only from the session file.
                if (File.Exists(sessionFile))
                {
                    try
                    {
                        var document = new XmlDocument();
                        document.Load(sessionFile);
                        var node = document.ChildNodes.OfType<XmlElement>().FirstOrDefault();

                        var reportsPath = paths.VehicleReports;
                        var recordingsPath = paths.VehicleRecordings;

                        // The report and recording folders come from the Vin stored in each
                        // session file.
                        if (organizeSessionsByVin)
                        {
                            var vinDirectoryName = GetVinAsSafeDirectoryName(node.Attributes[Vin].Value);
                            reportsPath = Path.Combine(paths.VehicleReports, vinDirectoryName);
                            recordingsPath = Path.Combine(paths.VehicleRecordings, vinDirectoryName);
                        }

                        // Report and recording files go before the session file, since the session
                        // file is the only record of their names. If one delete throws, the rest
                        // of that session's files, including the session file, remain.
                        DeleteAllReportFiles(node, reportsPath);
                        DeleteAllRecordingFiles(node, recordingsPath);

                        DeleteFile(sessionFile);
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                }
            }
        }

        /// <summary>
        /// In the VIN layout a deletion can leave its folder empty, so the folder is removed too;
        /// this applies to session, report and recording files alike.
        /// </summary>
        void DeleteFile(string path)
        {
            File.Delete(path);

            if (organizeSessionsByVin)
            {
                DeleteVinFolderIfEmpty(path);
            }
        }

        /// <summary>
        /// Best effort only: Directory.GetFiles counts files alone, and any error, such as a folder
        /// that still holds subfolders, is swallowed.
        /// </summary>
        private static void DeleteVinFolderIfEmpty(string filename)
        {
            try
            {
                var directoryName = Path.GetDirectoryName(filename);

                if (!Directory.Exists(directoryName)) 
                    return;

                var filesInDirectory = Directory.GetFiles(directoryName);
                if (filesInDirectory.Length == 0)
                {
                    Directory.Delete(directoryName);
                }
            }
            catch
            {
            }
        }

        void DeleteAllReportFiles(System.Collections.IEnumerable entryRootNode, string reportsPath)
        {
            DeleteAllFiles(entryRootNode, VehicleHistoryEntryType.FullReport, reportsPath);
        }

        void DeleteAllRecordingFiles(System.Collections.IEnumerable entryRootNode, string recordingsPath)
        {
            DeleteAllFiles(entryRootNode, VehicleHistoryEntryType.StopRecording, recordingsPath);
        }
        
        /// <summary>
        /// Walks the entry elements of a session root. For entries of the given type, the file name
        /// is in the first child: a FileName element's text for a full report, or the FileName
        /// attribute of a Recording element for a stop-recording entry. Test-result entries are
        /// searched for a Report or Recording child instead and skipped when it has no name. Every
        /// entry element needs a Type attribute or this throws.
        /// </summary>
        void DeleteAllFiles(System.Collections.IEnumerable entryRootNode, VehicleHistoryEntryType entryType, string filePath)
        {
            var isReport = entryType == VehicleHistoryEntryType.FullReport;

            foreach (var node in entryRootNode.OfType<XmlElement>())
            {
                if (node.Attributes[Type].Value == entryType.ToString())
                {
                    var reportNode = node.OfType<XmlElement>().First();
                    var filename = isReport ? reportNode.InnerText : reportNode.Attributes[FileName].Value;
                    var path = Path.Combine(filePath, filename);
                    this.DeleteFile(path);
                }
                else if (node.Attributes[Type].Value == VehicleHistoryEntryType.TestResult.ToString())
                {
                    var reportNode = node.OfType<XmlElement>().FirstOrDefault(x => x.Name == (isReport ? Report : Recording));
                    var filename = reportNode == null ? (string) null : reportNode.Attributes[FileName].Value;

                    if (!string.IsNullOrEmpty(filename))
                    {
                        var path = Path.Combine(filePath, filename);
                        this.DeleteFile(path);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty index holding only the declaration and root element. It does nothing if
        /// the file exists, so callers may call it without checking first.
        /// </summary>
        void CreateIndexFile()
        {
            string filePath = GetActivityLogIndexFilePath();

            if (File.Exists(filePath)) return;
            if (!Directory.Exists(paths.SessionFiles))
            {
                Directory.CreateDirectory(paths.SessionFiles);
            }
            XmlDocument indexFile = new XmlDocument();
            XmlDeclaration xmldecl = indexFile.CreateXmlDeclaration("1.0", null, null);
            indexFile.AppendChild(xmldecl);

            XmlElement rootNode = indexFile.CreateElement(ActivityLogIndexFileRootName);
            indexFile.AppendChild(rootNode);

            indexFile.Save(filePath);
        }

        /// <summary>
        /// Appends a Session node for the current session to the index on disk, then rebuilds
        /// VehicleHistorySessionSummaries from the same in-memory root. The node starts with zero
        /// counts, and its creation time is taken here, so it can differ slightly from the
        /// timestamp in the session file. With no current id nothing is added, but the list is
        /// still reloaded.
        /// </summary>
        void AddSessionSummaryToIndexFile(IEnumerable<VehicleHistoryComponent> vehicleHistoryComponents)
        {
            XmlElement rootNode = null;
            XmlDocument document = new XmlDocument();

            // Verify that the activity log file exists and create it if it does not exist
            string filePath = GetActivityLogIndexFilePath();
            if (!File.Exists(filePath))
            {
                CreateIndexFile();
            }

            // Open the file and load it
            if (File.Exists(filePath))
            {
                try
                {
                    document.Load(filePath);
                }
                catch (XmlException ex)
                {
                    throw new VehicleHistoryException(Resources.IndexFileCorrupt, ex, VehicleHistoryErrorCode.IndexFileCorrupt);
                }

                rootNode = document.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            }

            if (!string.IsNullOrEmpty(currentSessionId))
            {
                VehicleHistorySessionSummary summary = new VehicleHistorySessionSummary
                {
                    SessionId = currentSessionId,
                    CreationDate = DateTime.Now,
                    Vin = currentVin,
                    UnitNumber = currentUnitNumber,
                    PlatformInfo = currentPlatformInfo,
                    LogNoteCount = 0,
                    RecordingCount = 0,
                    ReportCount = 0,
                    ComponentsSummaries = vehicleHistoryComponents
                        .Select(x => x.GetComponentSummary()).ToList()
                };

                AddSession(document, rootNode, summary);

                document.Save(filePath);
            }

            LoadSummaries(rootNode);
        }
        
        /// <summary>
        /// Writes a summary as a Session node. Identity and creation time go in attributes, and the
        /// three counts are always present, so LoadSessionSummary never needs the lazy count path
        /// for these nodes. ComponentsSummaries becomes the first child, which is what
        /// GetComponentsSummaries checks for; a null ComponentsSummaries list makes the loop throw.
        /// </summary>
        void AddSession(XmlDocument indexFileDocument, XmlNode indexFileRootNode, VehicleHistorySessionSummary vehicleHistorySessionSummary)
        {
            var sessionNode = indexFileDocument.CreateElement(Session);
            // Stored in the G pattern; LoadSessionSummary parses it back with the same culture.
            var creationDateTime = GetDateTimeString(vehicleHistorySessionSummary.CreationDate);

            sessionNode.SetAttribute(SessionId, vehicleHistorySessionSummary.SessionId);
            sessionNode.SetAttribute(CreationDateTime, creationDateTime);
            sessionNode.SetAttribute(Vin, vehicleHistorySessionSummary.Vin);
            sessionNode.SetAttribute(UnitNumber, vehicleHistorySessionSummary.UnitNumber);
            sessionNode.SetAttribute(PlatformInfo, vehicleHistorySessionSummary.PlatformInfo);

            sessionNode.SetAttribute(LogNoteCount, vehicleHistorySessionSummary.LogNoteCount.ToString());
            sessionNode.SetAttribute(RecordingCount, vehicleHistorySessionSummary.RecordingCount.ToString());
            sessionNode.SetAttribute(ReportCount, vehicleHistorySessionSummary.ReportCount.ToString());

            indexFileRootNode.AppendChild(sessionNode);

            //new format node
            XmlElement componentsSummariesNode = indexFileDocument.CreateElement(ComponentsSummaries);
            sessionNode.AppendChild(componentsSummariesNode);
            foreach (var component in vehicleHistorySessionSummary.ComponentsSummaries)
            {
                var componentNode = CreateIndexFileComponentSummaryNode(indexFileDocument, component);
                componentsSummariesNode.AppendChild(componentNode);
            }
        }

        /// <summary>
        /// Fills in detail lines for modules listed in the first ScannedComponents entry. Each
        /// stored component is matched to an input by description, source address, protocol and
        /// channel, trimmed and compared ignoring case. A node that already has children is left
        /// alone, so repeating the call does not duplicate details. Stored nodes must carry all
        /// four attributes, and a session without a ScannedComponents entry makes First throw.
        /// </summary>
        public void SaveScannedComponentsDetail(List<VehicleHistoryComponent> vehicleHistoryComponents)
        {
            lock (lockerObj)
            {
                // Takes the first element whose Type is ScannedComponents, then its first child,
                // which is the Components element written by AddComponents.
                var nodes = rootNode.OfType<XmlElement>().First(
                    x => x.Attributes[Type].Value ==
                         VehicleHistoryEntryType.ScannedComponents.ToString()).OfType<XmlElement>().First();
                // Iterating an XmlElement walks its child nodes, and each must be an element for
                // the cast to succeed.
                foreach (XmlElement node in nodes)
                {
                    string componentName = node.Attributes[ComponentName].Value.Trim();
                    string sourceAddress = node.Attributes[SourceAddress].Value.Trim();
                    string protocol = node.Attributes[Protocol].Value.Trim();
                    string channel = node.Attributes[Channel].Value.Trim();

                    var comp = vehicleHistoryComponents.FirstOrDefault(x =>
                    {
                        if (string.Compare(x.Description.Trim(), componentName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (string.Compare(x.SourceAddress.ToString().Trim(), sourceAddress,
                                    StringComparison.OrdinalIgnoreCase) == 0
                                && string.Compare(x.Protocol.Trim(), protocol, StringComparison.OrdinalIgnoreCase) == 0
                                && string.Compare(x.Channel.ToString().Trim(), channel, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return true;
                            }
                        }

                        return false;
                    });

                    if (comp != null)
                    {
                        if (node.ChildNodes.Count <= 0)
                        {
                            foreach (var s in comp.ComponentDetails)
                            {
                                XmlElement componentDetail = xmlDocument.CreateElement(ComponentDetail);
                                componentDetail.InnerText = s;
                                node.AppendChild(componentDetail);
                            }
                        }
                    }
                }

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        /// <summary>
        /// 仅获取扫描的综合信息及每一个综合信息的详细信息
        /// </summary>
        public List<VehicleHistoryComponent> GetScannedComponents()
        {
            // Reads from the in-memory session document, not the file. Each component's
            // ComponentDetail children become its detail strings, so components not yet filled by
            // SaveScannedComponentsDetail come back with an empty list.
            lock (lockerObj)
            {
                var scannedNode = rootNode.OfType<XmlElement>().First(x =>
                        x.Attributes[Type].Value == VehicleHistoryEntryType.ScannedComponents.ToString()).OfType<XmlElement>().
                    First();
                var components = scannedNode.OfType<XmlElement>().Select(x => GetVehicleHistoryComponent(x, ComponentName, x.OfType<XmlElement>().Select(y => y.InnerText).ToList())).
                    ToList();
                return components;
            }
        }

        /// <summary>
        /// 根据综合信息创建对应的故障信息，一个综合信息对应多个故障信息
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        XmlElement CreateFaultsNode(VehicleHistoryComponent component)
        {
            // Fault modules store the description under ModuleDescription, unlike the
            // ComponentName used in component lists, and GetFaultsFromNode reads it back under
            // that name.
            var componentNode = CreateComponentSummaryNode(component, ModuleDescription);
            foreach (var fault in component.Faults)
            {
                XmlElement faultNode = xmlDocument.CreateElement(Fault);
                faultNode.SetAttribute(FaultDescription, fault.Description);
                faultNode.SetAttribute(Count, fault.Count);
                // bool.ToString writes True or False, which Convert.ToBoolean in GetFaultsFromNode
                // reads back.
                faultNode.SetAttribute(IsActive, fault.IsActive.ToString());
                faultNode.SetAttribute(IsPid, fault.IsPid.ToString());
                faultNode.SetAttribute(Fmi, fault.Fmi);
                faultNode.SetAttribute(FmiDescription, fault.FmiDescription);
                faultNode.SetAttribute(State, fault.State);
                faultNode.SetAttribute(IdType, fault.IdType);
                faultNode.SetAttribute(Id, fault.Id);

                // Optional fault attributes are written only when non-empty, and reading
                // substitutes an empty string when one is absent, so null and empty both come back
                // as empty.
                if (!string.IsNullOrEmpty(fault.ReportingEcuProtocol))
                {
                    faultNode.SetAttribute(ReportingEcuProtocol, fault.ReportingEcuProtocol);
                }

                if (!string.IsNullOrEmpty(fault.ReportingEcuSourceAddress))
                {
                    faultNode.SetAttribute(ReportingEcuSourceAddress, fault.ReportingEcuSourceAddress);
                }

                if (!string.IsNullOrEmpty(fault.Ftb))
                {
                    faultNode.SetAttribute(Ftb, fault.Ftb);
                }

                if (!string.IsNullOrEmpty(fault.FtbDescription))
                {
                    faultNode.SetAttribute(FtbDescription, fault.FtbDescription);
                }

                componentNode.AppendChild(faultNode);
            }

            return componentNode;
        }

        /// <summary>
        /// Starts a new session: stores the current VIN, unit number and platform info, picks a
        /// fresh GUID as session id, and derives the file path from it. Every later Add call writes
        /// to this session.
        /// </summary>
        public void CreateSession(string vin, string unitNumber, string platformInfo, List<VehicleHistoryComponent> components)
        {
            lock (lockerObj)
            {
                currentVin = vin;
                currentUnitNumber = unitNumber;
                currentPlatformInfo = platformInfo;

                currentSessionId = Guid.NewGuid().ToString();
                activityLogFilePath = GetSessionFilePath(currentSessionId, currentVin);
                // In the VIN layout the per-VIN folder may not exist yet.
                var directoryName = Path.GetDirectoryName(activityLogFilePath);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // Verify that the activity log file exists and create it if it does not exist
                if (File.Exists(activityLogFilePath))
                {
                    // An existing file at that path is loaded as the current document rather than
                    // overwritten.
                    xmlDocument = new XmlDocument();

                    using (var stream = new FileStream(activityLogFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        xmlDocument.Load(stream);
                    }

                    rootNode = xmlDocument.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                }
                else
                {
                    xmlDocument = new XmlDocument();
                    XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", null, null);
                    xmlDocument.AppendChild(xmldecl);
                    string timeStamp = GetCurrentDateTimeString();

                    rootNode = xmlDocument.CreateElement(ActivityLogRootName);
                    rootNode.SetAttribute(SessionId, currentSessionId);
                    rootNode.SetAttribute(CreationDateTime, timeStamp);
                    rootNode.SetAttribute(Vin, vin);
                    rootNode.SetAttribute(UnitNumber, unitNumber);
                    rootNode.SetAttribute(PlatformInfo, platformInfo);
                    xmlDocument.AppendChild(rootNode);
                    // Saved straight away, so the session file exists before its index node points
                    // at it.
                    SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
                }

                // The index node and the in-memory summary are added last; the count helpers later
                // depend on finding the current id in both.
                AddSessionSummaryToIndexFile(components);
            }
        }

        /// <summary>
        /// 为日志创建xml格式的结点
        /// </summary>
        /// <param name="vehicleHistoryEntryType"></param>
        /// <returns></returns>
        XmlElement CreateActivityLogNode(VehicleHistoryEntryType vehicleHistoryEntryType)
        {
            // Every entry gets a creation timestamp, a fresh GUID Id that UpdateLogNote looks up,
            // and the enum name as Type, which GetSession and DeleteAllFiles switch on. The
            // element is created but not attached, so callers choose where it goes.
            string timeStamp = GetCurrentDateTimeString();

            XmlElement detailsNode = xmlDocument.CreateElement(ActivityLogEntry);
            detailsNode.SetAttribute(CreationDate, timeStamp);
            detailsNode.SetAttribute(Id, Guid.NewGuid().ToString());
            detailsNode.SetAttribute(Type, vehicleHistoryEntryType.ToString());

            return detailsNode;
        }

        /// <summary>
        /// 为检测组件相关的操作添加日志
        /// </summary>
        /// <param name="components"></param>
        public void AddDetectedComponents(List<VehicleHistoryComponent> components)
        {
            AddComponents(VehicleHistoryEntryType.DetectedComponents, components);
        }

        /// <summary>
        /// 为扫描组件相关的操作添加日志
        /// </summary>
        /// <param name="components"></param>
        public void AddScannedComponents(List<VehicleHistoryComponent> components)
        {
            AddComponents(VehicleHistoryEntryType.ScannedComponents, components);
        }

        /// <summary>
        /// 扫描与检测组件的公共方法，用于将通过vehicleHistoryEntryType和components创建出node，添加到Xml中
        /// </summary>
        /// <param name="vehicleHistoryEntryType"></param>
        /// <param name="components"></param>
        void AddComponents(VehicleHistoryEntryType vehicleHistoryEntryType, List<VehicleHistoryComponent> components)
        {
            lock (lockerObj)
            {
                var detectedNode = CreateActivityLogNode(vehicleHistoryEntryType);
                rootNode.AppendChild(detectedNode);

                var componentsNode = xmlDocument.CreateElement(ComponentsPascalCase);
                detectedNode.AppendChild(componentsNode);

                foreach (var component in components)
                {
                    // Component lists use ComponentName for the description, which is the tag
                    // GetSession passes when reading DetectedComponents and ScannedComponents
                    // entries.
                    componentsNode.AppendChild(CreateComponentSummaryNode(component, ComponentName));
                }

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        public void AddStartRecording()
        {
            lock (lockerObj)
            {
                var startRecordingNode = CreateActivityLogNode(VehicleHistoryEntryType.StartRecording);
                rootNode.AppendChild(startRecordingNode);
                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        /// <summary>
        /// Children go in a fixed order: TestDescription, an optional Recording, ResultDescription,
        /// then an optional Report. GetSession finds each by name, so reading depends only on the
        /// names. Each index count is raised as its file name is added, before the session file is
        /// saved.
        /// </summary>
        public void AddTestResult(VehicleHistoryTestResult vehicleHistoryTest)
        {
            lock (lockerObj)
            {
                var parentNode = CreateActivityLogNode(VehicleHistoryEntryType.TestResult);
                rootNode.AppendChild(parentNode);

                var testDescriptionNode = xmlDocument.CreateElement(TestDescription);
                testDescriptionNode.SetAttribute(Description, vehicleHistoryTest.TestDescription);
                parentNode.AppendChild(testDescriptionNode);

                if (vehicleHistoryTest.Recording != null && !string.IsNullOrEmpty(vehicleHistoryTest.Recording.FileName))
                {
                    AddRecordingNode(vehicleHistoryTest.Recording.FileName, vehicleHistoryTest.Recording.Duration, parentNode);
                    IncrementRecordingCountInIndexFile();
                }

                var resultDescriptionNode = xmlDocument.CreateElement(ResultDescription);
                resultDescriptionNode.SetAttribute(Description, vehicleHistoryTest.ResultDescription);
                parentNode.AppendChild(resultDescriptionNode);

                if (vehicleHistoryTest.Report != null && !string.IsNullOrEmpty(vehicleHistoryTest.Report.FileName))
                {
                    var reportNode = xmlDocument.CreateElement(Report);
                    reportNode.SetAttribute(FileName, vehicleHistoryTest.Report.FileName);
                    parentNode.AppendChild(reportNode);
                    IncrementReportCountInIndexFile();
                }

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        /// <summary>
        /// Unlike AddTestResult, this saves the session file before raising the index count.
        /// </summary>
        public void AddStopRecording(string recordingFileName, TimeSpan duration)
        {
            lock (lockerObj)
            {
                var recordingNode = CreateActivityLogNode(VehicleHistoryEntryType.StopRecording);
                rootNode.AppendChild(recordingNode);

                AddRecordingNode(recordingFileName, duration, recordingNode);

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
                IncrementRecordingCountInIndexFile();
            }
        }

        /// <summary>
        /// Takes the lock again; C# locks are re-entrant on the same thread, so calls from inside
        /// other locked methods do not block.
        /// </summary>
        void AddRecordingNode(string recordingFileName, TimeSpan duration, XmlNode parentNode)
        {
            lock (lockerObj)
            {
                var recordingNode = xmlDocument.CreateElement(Recording);
                recordingNode.SetAttribute(FileName, recordingFileName);
                recordingNode.SetAttribute(Duration, GetDurationString(duration));
                parentNode.AppendChild(recordingNode);
            }
        }

        /// <summary>
        /// GetSession reads Description, EnglishOldValue and EnglishNewValue as required, and the
        /// metric values and both units as optional.
        /// </summary>
        public void AddChangeParameter(VehicleHistoryChangeParameter param)
        {
            lock (lockerObj)
            {
                var parameterNode = CreateActivityLogNode(VehicleHistoryEntryType.ChangeParameter);
                rootNode.AppendChild(parameterNode);
                var datapointNode = xmlDocument.CreateElement(Datapoint);
                datapointNode.SetAttribute(Description, param.Description);
                datapointNode.SetAttribute(EnglishOldValue, param.EnglishOldValue);
                datapointNode.SetAttribute(MetricOldValue, param.MetricOldValue);
                datapointNode.SetAttribute(EnglishNewValue, param.EnglishNewValue);
                datapointNode.SetAttribute(MetricNewValue, param.MetricNewValue);
                datapointNode.SetAttribute(EnglishUnits, param.EnglishUnits);
                datapointNode.SetAttribute(MetricUnits, param.MetricUnits);
                parameterNode.AppendChild(datapointNode);

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        /// <summary>
        /// The entry is built in full and attached to the root only at the end, so a component that
        /// throws partway leaves the document unchanged. Datapoints are nested under components
        /// tagged ModuleDescription, which GetLifeTripData reads back.
        /// </summary>
        public void AddLifeTripData(IEnumerable<VehicleHistoryComponent> components)
        {
            lock (lockerObj)
            {
                var lifetripDataNode = CreateActivityLogNode(VehicleHistoryEntryType.LifeTripData);
                var componentsNode = xmlDocument.CreateElement(ComponentsPascalCase);

                foreach (var component in components)
                {
                    var componentNode = CreateComponentSummaryNode(component, ModuleDescription);
                    foreach (var datapoint in component.Datapoints)
                    {
                        var datapointNode = xmlDocument.CreateElement(Datapoint);
                        datapointNode.SetAttribute(Description, datapoint.Description);
                        datapointNode.SetAttribute(EnglishValue, datapoint.EnglishValue);
                        datapointNode.SetAttribute(EnglishUnits, datapoint.EnglishUnits);
                        datapointNode.SetAttribute(MetricValue, datapoint.MetricValue);
                        datapointNode.SetAttribute(MetricUnits, datapoint.MetricUnits);
                        componentNode.AppendChild(datapointNode);    
                    }
                    componentsNode.AppendChild(componentNode);
                }
                lifetripDataNode.AppendChild(componentsNode);
                rootNode.AppendChild(lifetripDataNode);
                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        public void AddClearFaults(List<VehicleHistoryComponent> components)
        {
            lock (lockerObj)
            {
                // Same build-then-attach order as AddLifeTripData; each component becomes a module
                // element with its Fault children inside a ClearFaults container.
                var lifetripDataNode = CreateActivityLogNode(VehicleHistoryEntryType.ClearFaults);
                var clearFaultsNode = xmlDocument.CreateElement(ClearFaults);

                foreach (var component in components)
                {
                    var faultsNode = CreateFaultsNode(component);
                    clearFaultsNode.AppendChild(faultsNode);
                }
                lifetripDataNode.AppendChild(clearFaultsNode);
                rootNode.AppendChild(lifetripDataNode);
                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }
        /// <summary>
        /// 添加故障信息的操作到日志档
        /// </summary>
        /// <param name="components"></param>
        public void AddReceivedFaults(List<VehicleHistoryComponent> components)
        {
            lock (lockerObj)
            {
                // Written with the ReceivedFault type and a ReceivedFaults container; GetSession
                // also accepts an ActiveFaults container and the ReceivedActiveFault type through
                // the same path.
                var lifetripDataNode = CreateActivityLogNode(VehicleHistoryEntryType.ReceivedFault);
                var receivedFaultsNode = xmlDocument.CreateElement(ReceivedFaults);

                foreach (var component in components)
                {
                    var faultsNode = CreateFaultsNode(component);
                    receivedFaultsNode.AppendChild(faultsNode);
                }
                lifetripDataNode.AppendChild(receivedFaultsNode);
                rootNode.AppendChild(lifetripDataNode);
                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }
        /// <summary>
        /// 添加综合信息共有的故障信息的操作到日志档
        /// </summary>
        /// <param name="components"></param>
        public void AddScannedFaults(List<VehicleHistoryComponent> components)
        {
            lock (lockerObj)
            {
                // Faults are attached inside the first ScannedComponents entry, not as a new
                // entry, because that is where GetSession looks for ScannedFaults; without such an
                // entry nothing is written or saved.
                var privateRootNode = rootNode.OfType<XmlElement>().FirstOrDefault(
                    x => x.Attributes[Type].Value == VehicleHistoryEntryType.ScannedComponents.ToString());
                if (privateRootNode == null)
                {
                    return; // something went wrong -- bail out
                }

                var scannedNode = xmlDocument.CreateElement(ScannedFaults);

                foreach (var component in components)
                {
                    var faultsNode = CreateFaultsNode(component);
                    scannedNode.AppendChild(faultsNode);
                }
                privateRootNode.AppendChild(scannedNode);
                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        /// <summary>
        /// Session-file form, created in xmlDocument; descriptionTag picks ComponentName or
        /// ModuleDescription.
        /// </summary>
        XmlElement CreateComponentSummaryNode(VehicleHistoryComponentSummary component, string descriptionTag)
        {
            var componentNode = xmlDocument.CreateElement(Component);
            return PopulateComponentSummaryNode(componentNode, component, descriptionTag);
        }

        /// <summary>
        /// Index form, created in the index document because a node can only be appended to the
        /// document that created it; it always uses Description.
        /// </summary>
        static XmlElement CreateIndexFileComponentSummaryNode(XmlDocument indexFileDoc, VehicleHistoryComponentSummary component)
        {
            var componentNode = indexFileDoc.CreateElement(Component);
            return PopulateComponentSummaryNode(componentNode, component, Description);
        }

        /// <summary>
        /// Only the description is always written. A missing source address or channel, or an empty
        /// protocol or application name, leaves that attribute out, and the readers turn a missing
        /// attribute into null.
        /// </summary>
        static XmlElement PopulateComponentSummaryNode(XmlElement componentNode, VehicleHistoryComponentSummary component, string descriptionTag)
        {
            componentNode.SetAttribute(descriptionTag, component.Description);

            if (component.SourceAddress.HasValue)
            {
                componentNode.SetAttribute(SourceAddress, component.SourceAddress.Value.ToString());
            }

            if (!string.IsNullOrEmpty(component.Protocol))
            {
                componentNode.SetAttribute(Protocol, component.Protocol);
            }

            if (component.Channel.HasValue)
            {
                componentNode.SetAttribute(Channel, component.Channel.Value.ToString());
            }

            if (!string.IsNullOrEmpty(component.ApplicationName))
            {
                componentNode.SetAttribute(ApplicationName, component.ApplicationName);
            }

            return componentNode;
        }

        public void AddFullReportData(string fileName)
        {
            lock (lockerObj)
            {
                var fullReportDataNode = CreateActivityLogNode(VehicleHistoryEntryType.FullReport);
                // The file name is stored as element text, not an attribute, which is how
                // DeleteAllFiles and GetSession read FullReport entries.
                var fileNameNode = xmlDocument.CreateElement(FileName);
                fileNameNode.InnerText = fileName;
                fullReportDataNode.AppendChild(fileNameNode);

                rootNode.AppendChild(fullReportDataNode);
                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
                IncrementReportCountInIndexFile();
            }
        }

        /// <summary>
        /// logContent is assigned as InnerText, so markup characters in it are escaped and stored
        /// as plain text, which GetSession reads back unchanged. The index
        /// count is recounted from the saved file, so UpdateLogNoteCountInIndexFile has to follow
        /// the save.
        /// </summary>
        public void AddLogNote(string logContent)
        {
            lock (lockerObj)
            {
                var detailsNode = CreateActivityLogNode(VehicleHistoryEntryType.LogNote);
                var logNote = xmlDocument.CreateElement(LogNote);
                logNote.InnerText = logContent;
                detailsNode.AppendChild(logNote);
                rootNode.AppendChild(detailsNode);

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
                UpdateLogNoteCountInIndexFile();
            }
        }

        /// <summary>
        /// Replaces the text of the first child of the entry whose Id matches; Single throws if no
        /// entry or more than one has that Id. Setting InnerText escapes markup, so the updated
        /// content is stored as plain text. The note count stays as it was, so the index is not
        /// touched.
        /// </summary>
        public void UpdateLogNote(VehicleHistoryLogNote logNote)
        {
            lock (lockerObj)
            {
                rootNode.ChildNodes.OfType<XmlElement>().Single(x => x.Attributes[Id].Value == logNote.Id).OfType<XmlElement>().First().InnerText =
                    logNote.Content;

                SafeSaveXmlDocument(xmlDocument, activityLogFilePath);
            }
        }

        /// <summary>
        /// Parses a session file into a VehicleHistorySession. The file is opened for reading while
        /// other readers are allowed, and the open fails while SafeSaveXmlDocument holds the file
        /// with FileShare.None. Each child element of the root becomes one entry, in document
        /// order.
        /// </summary>
        public VehicleHistorySession GetSession(string sessionFullName)
        {
            var doc = new XmlDocument();
            using (var stream = new FileStream(sessionFullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                doc.Load(stream);
            }
            var xmlElement = doc.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            // CreationDateTime, SessionId and Vin must be on the root; UnitNumber and PlatformInfo
            // may be absent.
            var creationDateTime = GetDateTimeFromString(xmlElement.Attributes[CreationDateTime].Value);

            var session = new VehicleHistorySession
            {
                SessionId = xmlElement.Attributes[SessionId].Value,
                CreationDateTime = creationDateTime,
                Vin = xmlElement.Attributes[Vin].Value,
                UnitNumber = xmlElement.HasAttribute(UnitNumber) ? xmlElement.Attributes[UnitNumber].Value : null,
                PlatformInfo = xmlElement.HasAttribute(PlatformInfo) ? xmlElement.Attributes[PlatformInfo].Value : null,
            };

            var vehicleHistoryEntries = new List<VehicleHistoryEntry>();

            foreach (var entryType in xmlElement.ChildNodes.OfType<XmlElement>().ToList())
            {
                var entryTypeAttributeValue = entryType.Attributes[Type].Value;

                // Enum.IsDefined on a string is case-sensitive, so only exact enum names are read,
                // and elements with unknown Type values are skipped silently. Every entry element
                // needs a Type attribute, and a matched one also needs CreationDate and Id.
                if (Enum.IsDefined(typeof(VehicleHistoryEntryType), entryTypeAttributeValue))
                {
                    var vehicleHistoryEntryType =
                        (VehicleHistoryEntryType)Enum.Parse(typeof(VehicleHistoryEntryType), entryTypeAttributeValue, true);

                    var creationTimeStamp = GetDateTimeFromString(entryType.Attributes[CreationDate].Value);

                    // The base entry carries the timestamp and Id. Each case wraps it in a typed
                    // entry, and a defined type with no case stays a plain VehicleHistoryEntry.
                    VehicleHistoryEntry entry = new VehicleHistoryEntry
                    {
                        CreationDate = creationTimeStamp,
                        EntryId = entryType.Attributes[Id].Value
                    };

                    switch (vehicleHistoryEntryType)
                    {
                        case VehicleHistoryEntryType.LogNote:
                            entry = new VehicleHistoryLogNoteEntry(entry)
                            {
                                LogNote = entryType.OfType<XmlElement>().First().InnerText
                            };
                            break;
                        case VehicleHistoryEntryType.DetectedComponents:
                            entry = new VehicleHistoryDetectedComponentsEntry(entry)
                            {
                                Components = entryType.OfType<XmlElement>().First().OfType<XmlElement>().
                                    Select(x => GetVehicleHistoryComponent(x, ComponentName, null)).ToList()
                            };
                            break;
                        case VehicleHistoryEntryType.ScannedComponents:
                            // The first child is the Components list; a ScannedFaults child, added
                            // later by AddScannedFaults, may follow it.
                            var compNode = entryType.OfType<XmlElement>().First().OfType<XmlElement>();
                            var faultsNode = entryType.OfType<XmlElement>().FirstOrDefault(x => x.Name == ScannedFaults);
                            entry = new VehicleHistoryScannedComponentsEntry(entry)
                            {
                                Components = compNode.Select(x =>
                                    GetVehicleHistoryComponent(x, ComponentName, x.OfType<XmlElement>().Select(y => y.InnerText).ToList())).ToList(),
                                ModuleFaults = GetFaultsFromNode(faultsNode)
                            };
                            break;
                        case VehicleHistoryEntryType.ClearFaults:
                            var clearFaultsNode = entryType.OfType<XmlElement>().FirstOrDefault(x => x.Name == ClearFaults);
                            entry = new VehicleHistoryClearFaultsEntry(entry)
                            {
                                ModuleFaults = GetFaultsFromNode(clearFaultsNode)
                            };
                            break;
                        case VehicleHistoryEntryType.ReceivedFault:
                        case VehicleHistoryEntryType.ReceivedActiveFault:
                            // Both container names are accepted, so ReceivedFault and
                            // ReceivedActiveFault entries load through the same path.
                            var receivedFaultsNode = entryType.OfType<XmlElement>().FirstOrDefault(x => x.Name == ActiveFaults || x.Name == ReceivedFaults);
                            entry = new VehicleHistoryReceivedFaultsEntry(entry)
                            {
                                ModuleFaults = GetFaultsFromNode(receivedFaultsNode)
                            };
                            break;
                        case VehicleHistoryEntryType.FullReport:
                            {
                                var fileNameNode = entryType.OfType<XmlElement>().First();
                                entry = new VehicleHistoryFullReportEntry(entry)
                                {
                                    Report = new VehicleHistoryReport(fileNameNode.InnerText)
                                };
                            }
                            break;
                        case VehicleHistoryEntryType.StartRecording:
                            entry = new VehicleHistoryStartRecordingEntry(entry);
                            break;
                        case VehicleHistoryEntryType.StopRecording:
                            entry = new VehicleHistoryStopRecordingEntry(entry)
                            {
                                Recording = GetParsedRecording(entryType)
                            };
                            break;
                        case VehicleHistoryEntryType.TestResult:
                            // TestDescription is required; the result description, recording and
                            // report are optional and become null when absent.
                            var testDescription = entryType.OfType<XmlElement>().First(x => x.Name == TestDescription)
                                .Attributes[Description].Value;
                            var resultDescriptionNode =
                                entryType.OfType<XmlElement>().FirstOrDefault(x => x.Name == ResultDescription);
                            var reportNode =
                                entryType.OfType<XmlElement>().FirstOrDefault(x => x.Name == Report);

                            entry = new VehicleHistoryTestResultEntry(entry)
                            {
                                TestResult = new VehicleHistoryTestResult(testDescription,
                                    resultDescriptionNode == null
                                        ? null
                                        : resultDescriptionNode.Attributes[Description].Value)
                                {
                                    Recording = GetParsedRecording(entryType),
                                    Report = reportNode == null
                                        ? null
                                        : new VehicleHistoryReport(reportNode.Attributes[FileName].Value)
                                }
                            };
                            break;
                        case VehicleHistoryEntryType.LifeTripData:
                            var componentsNode = entryType.OfType<XmlElement>().FirstOrDefault(x => x.Name == ComponentsPascalCase);
                            entry = new VehicleHistoryLifeTripDataEntry(entry)
                            {
                                TripData = componentsNode == null ? null: GetLifeTripData(componentsNode),
                            };
                            break;
                        case VehicleHistoryEntryType.ChangeParameter:
                            // A ChangeParameter entry without a Datapoint child makes First throw.
                            var datapointNode = entryType.OfType<XmlElement>().First(x => x.Name == Datapoint);
                            entry = new VehicleHistoryChangeParameterEntry(entry)
                            {
                                ChangeParameter = new VehicleHistoryChangeParameter
                                {
                                    Description = datapointNode.Attributes[Description].Value,
                                    EnglishOldValue = datapointNode.Attributes[EnglishOldValue].Value,
                                    MetricOldValue = GetAttributeValue(datapointNode.Attributes[MetricOldValue]),
                                    EnglishNewValue = datapointNode.Attributes[EnglishNewValue].Value,
                                    MetricNewValue = GetAttributeValue(datapointNode.Attributes[MetricNewValue]),
                                    EnglishUnits = GetAttributeValue(datapointNode.Attributes[EnglishUnits]),
                                    MetricUnits = GetAttributeValue(datapointNode.Attributes[MetricUnits])
                                }
                            };
                            break;
                    }

                    vehicleHistoryEntries.Add(entry);
                }
            }

            session.Entries = vehicleHistoryEntries.ToArray();
            return session;
        }

        /// <summary>
        /// Loads the index from disk and throws if it is missing or malformed, whereas
        /// LoadSummaries creates a missing index.
        /// </summary>
        XmlDocument GetIndexFileDocument()
        {
            var document = new XmlDocument();
            string filePath = GetActivityLogIndexFilePath();
            document.Load(filePath);
            return document;
        }

        /// <summary>
        /// Matches by SessionId only and returns the first match, or null.
        /// </summary>
        static XmlElement GetSessionNode(XmlDocument indexFileDocument, string session)
        {
            return GetIndexFileRootNode(indexFileDocument).ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Attributes[SessionId].Value == session);
        }

        public void MarkReadFailed(string sessionId)
        {
            lock (lockerObj) MarkSession(sessionId, ReadFailedMark);
        }

        public void MarkCorrupt(string sessionId)
        {
            lock (lockerObj) MarkSession(sessionId, CorruptFileMark);
        }

        /// <summary>
        /// Sets the attribute to True on the session's index node and saves the index. The
        /// in-memory summaries stay as they are until the next LoadSummaries, which then hides the
        /// session; an unknown id changes nothing.
        /// </summary>
        void MarkSession(string sessionId, string attribute)
        {
            var document = GetIndexFileDocument();
            var node = GetSessionNode(document, sessionId);

            if (node != null && node.OwnerDocument != null)
            {
                SaveTrueValue(node, node.OwnerDocument.CreateAttribute(attribute));
            }
        }

        void SaveTrueValue(XmlNode node, XmlAttribute attribute)
        {
            attribute.Value = true.ToString();
            node.Attributes.Append(attribute);
            var filePath = GetActivityLogIndexFilePath();
            node.OwnerDocument.Save(filePath);
        }

        static XmlElement GetIndexFileRootNode(XmlNode indexFileDocument)
        {
            return indexFileDocument.ChildNodes.OfType<XmlElement>().FirstOrDefault();
        }

        /// <summary>
        /// Recounts notes from the saved session file instead of adding one, so the stored count
        /// also corrects any earlier difference. Returns quietly when the index or the node is
        /// missing, but First throws when the current session has no in-memory summary.
        /// </summary>
        void UpdateLogNoteCountInIndexFile()
        {
            var filePath = GetActivityLogIndexFilePath();
            if (!File.Exists(filePath))
            {
                return;
            }

            var document = GetIndexFileDocument();
            var sessionNode = GetSessionNode(document, currentSessionId);

            if (sessionNode == null)
            {
                return;
            }

            var count = GetCurrentSession()
                .Entries.Count(o => o is VehicleHistoryLogNoteEntry);
            sessionNode.Attributes[LogNoteCount].Value = count.ToString();
            document.Save(filePath);

            this.VehicleHistorySessionSummaries.First(x => x.SessionId == currentSessionId)
                .LogNoteCount = count;
        }

        /// <summary>
        /// Adds one to RecordingCount on the index node, starting at 1 when the attribute is
        /// missing, and mirrors the change on the in-memory summary. With no index file, or no node
        /// for the current id, it returns without touching the summary.
        /// </summary>
        void IncrementRecordingCountInIndexFile()
        {
            var filePath = GetActivityLogIndexFilePath();
            if (!File.Exists(filePath))
            {
                return;
            }

            var indexDocument = new XmlDocument();
            indexDocument.Load(filePath);
            var rootNode = indexDocument.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            var sessionNode = rootNode == null
                ? null
                : rootNode.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Attributes[SessionId].Value == currentSessionId);

            if (sessionNode == null)
            {
                return;
            }

            if (sessionNode.HasAttribute(RecordingCount))
            {
                sessionNode.Attributes[RecordingCount].Value = (int.Parse(sessionNode.Attributes[RecordingCount].Value) + 1).ToString();
            }
            else
            {
                var attribute = sessionNode.OwnerDocument.CreateAttribute(RecordingCount);
                attribute.Value = "1";
                sessionNode.Attributes.Append(attribute);
            }

            indexDocument.Save(filePath);

            this.VehicleHistorySessionSummaries.First(x => x.SessionId == currentSessionId)
                .RecordingCount += 1;
        }

        /// <summary>
        /// Same as IncrementRecordingCountInIndexFile, but for ReportCount.
        /// </summary>
        void IncrementReportCountInIndexFile()
        {
            var filePath = GetActivityLogIndexFilePath();
            if (!File.Exists(filePath))
            {
                return;
            }

            var indexDocument = new XmlDocument();
            indexDocument.Load(filePath);
            var rootNode = indexDocument.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            var sessionNode = rootNode == null ? null : rootNode.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Attributes[SessionId].Value == currentSessionId);

            if (sessionNode == null)
            {
                return;
            }

            if (sessionNode.HasAttribute(ReportCount))
            {
                sessionNode.Attributes[ReportCount].Value = (int.Parse(sessionNode.Attributes[ReportCount].Value) + 1).ToString();
            }
            else
            {
                var attribute = sessionNode.OwnerDocument.CreateAttribute(ReportCount);
                attribute.Value = "1";
                sessionNode.Attributes.Append(attribute);
            }

            indexDocument.Save(filePath);

            this.VehicleHistorySessionSummaries.First(x => x.SessionId == currentSessionId)
                .ReportCount += 1;
        }

        /// <summary>
        /// 从XmlNode中解析出VehicleHistoryComponent
        /// </summary>
        /// <param name="faultsNode"></param>
        /// <returns></returns>
        static List<VehicleHistoryComponent> GetFaultsFromNode(XmlNode faultsNode)
        {
            // A missing container node yields an empty list, never null.
            var comps = new List<VehicleHistoryComponent>();
            if (faultsNode == null)
            {
                return comps;
            }

            // Each child is a module element, carrying ModuleDescription plus optional address
            // attributes, whose children are Fault elements. foreach casts every child to
            // XmlElement, so text or comment nodes here would throw.
            foreach (XmlElement node in faultsNode.ChildNodes)
            {
                var comp = GetVehicleHistoryComponent(node, ModuleDescription, null);
                var faults =
                    node.Cast<XmlElement>().Select(faultNode => new VehicleHistoryFault
                    {
                        Description = faultNode.Attributes[FaultDescription].Value,
                        Count = faultNode.Attributes[Count].Value,
                        IsActive = Convert.ToBoolean(faultNode.Attributes[IsActive].Value),
                        IsPid = Convert.ToBoolean(faultNode.Attributes[IsPid].Value),
                        Fmi = faultNode.Attributes[Fmi].Value,
                        FmiDescription = faultNode.Attributes[FmiDescription].Value,
                        Ftb = faultNode.Attributes[Ftb] != null ? faultNode.Attributes[Ftb].Value : String.Empty,
                        FtbDescription =
                            faultNode.Attributes[FtbDescription] != null
                                ? faultNode.Attributes[FtbDescription].Value
                                : String.Empty,
                        State = faultNode.Attributes[State].Value,
                        Id = faultNode.Attributes[Id].Value,
                        IdType = faultNode.Attributes[IdType].Value,
                        ReportingEcuProtocol = faultNode.Attributes[ReportingEcuProtocol] != null? faultNode.Attributes[ReportingEcuProtocol].Value : String.Empty,
                        ReportingEcuSourceAddress = faultNode.Attributes[ReportingEcuSourceAddress] != null ? faultNode.Attributes[ReportingEcuSourceAddress].Value : String.Empty
                    }).ToList();
                // OrderBy on !IsActive puts active faults first, since false sorts before true,
                // and being a stable sort it keeps the stored order within each group: stored
                // [inactive A, active B, inactive C] becomes [B, A, C].
                comp.Faults = faults.OrderBy(x => !x.IsActive).ToList();
                comps.Add(comp);
            }

            return comps;
        }

        /// <summary>
        /// Only Component children and their Datapoint children are read, and other elements are
        /// ignored; all five datapoint attributes are required.
        /// </summary>
        static List<VehicleHistoryComponent> GetLifeTripData(XmlNode components)
        {
            var comps = new List<VehicleHistoryComponent>();
            if (components == null)
            {
                return comps;
            }

            foreach (XmlElement node in components.ChildNodes.OfType<XmlElement>().Where(x => x.Name == Component))
            {
                var comp = GetVehicleHistoryComponent(node, ModuleDescription, null);

                foreach (var datapointNode in node.ChildNodes.OfType<XmlElement>().Where(x => x.Name == Datapoint))
                {
                    var datapoint = new VehicleHistoryDatapoint
                    {
                        Description = datapointNode.Attributes[Description].Value,
                        EnglishValue = datapointNode.Attributes[EnglishValue].Value,
                        EnglishUnits = datapointNode.Attributes[EnglishUnits].Value,
                        MetricValue = datapointNode.Attributes[MetricValue].Value,
                        MetricUnits = datapointNode.Attributes[MetricUnits].Value,
                    };

                    comp.Datapoints.Add(datapoint);
                }

                comps.Add(comp);
            }

            return comps;
        }

        /// <summary>
        /// Shared by every reader of component elements. descriptionTag names the attribute holding
        /// the description, which must be present, and the result passes through
        /// VehicleHistoryComponentNormalizer.NormalizeDescription before it is returned.
        /// </summary>
        static VehicleHistoryComponent GetVehicleHistoryComponent(XmlElement node, string descriptionTag, List<string> componentDetails)
        {
            var result = new VehicleHistoryComponent(node.Attributes[descriptionTag].Value, componentDetails)
            {
                SourceAddress = node.HasAttribute(SourceAddress) ? (int?)int.Parse(node.Attributes[SourceAddress].Value) : null,
                Protocol = node.HasAttribute(Protocol) ? node.Attributes[Protocol].Value : null,
                Channel = node.HasAttribute(Channel) ? (int?)int.Parse(node.Attributes[Channel].Value) : null,
                ApplicationName = node.HasAttribute(ApplicationName) ? node.Attributes[ApplicationName].Value : null,
            };

            var normalizer = new VehicleHistoryComponentNormalizer();
            normalizer.NormalizeDescription(result);

            return result;
        }

        /// <summary>
        /// Finds the Recording child of an entry, for both StopRecording and TestResult entries;
        /// FileName is required, and a missing Duration parses to zero.
        /// </summary>
        static VehicleHistoryRecording GetParsedRecording(XmlNode node)
        {
            var recording = node.OfType<XmlElement>().FirstOrDefault(x => x.Name == Recording);

            return recording == null
                ? null
                : new VehicleHistoryRecording(recording.Attributes[FileName].Value,
                    GetTimeSpanDuration(GetAttributeValue(recording.Attributes[Duration])));
        }

        static string GetAttributeValue(XmlAttribute attribute)
        {
            return attribute == null ? null : attribute.Value;
        }
        /// <summary>
        /// Builds the path from the session folder, then the VIN folder in the VIN layout, then the
        /// id plus .xml. CreateSession, LoadSessionSummary and Delete all derive paths here, so
        /// they agree on where a session lives.
        /// </summary>
        string GetSessionFilePath(string sessionId, string vin)
        {
            string sessionFileDirectory = paths.SessionFiles;
            if(organizeSessionsByVin)
            {
                var vinDirectoryName = GetVinAsSafeDirectoryName(vin);
                sessionFileDirectory = Path.Combine(sessionFileDirectory, vinDirectoryName);
            }
            var sessionFilePath = Path.Combine(sessionFileDirectory, sessionId + ".xml");

            return sessionFilePath;
        }
        /// <summary>
        /// Replaces each character from Path.GetInvalidPathChars and each space with an underscore,
        /// so "AB C" becomes "AB_C"; vin must not be null.
        /// </summary>
        public string GetVinAsSafeDirectoryName(string vin)
        {
            foreach (var c in Path.GetInvalidPathChars())
            {
                vin = vin.Replace(c, '_');
            }

            return vin.Replace(' ', '_');
        }
    }
}
