/*
 * Sets out how the current session's activity log is built and kept. Callers add notes,
 * recordings, cleared faults, full reports and life-trip data, then read stored history, fetch one
 * session's log, or delete logs one entry or one VIN at a time. Each kind of addition has its own
 * event, and a separate event reports index-file changes.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
  public interface IActivityLogService
  {
    event EventHandler ActivityLogIndexFileChanged;
    event EventHandler LogNoteAdded;
    event EventHandler RecordingAdded;
    event EventHandler ComponentAdded;
    event EventHandler ClearFaultsAdded;
    event EventHandler ScannedFaultsAdded;
    event EventHandler FaultAdded;

    List<LogNoteModel> CurrentSessionLogNotes { get; }
    List<VehicleHistoryModel> VehicleHistoryModels { get; }
    bool ViewingCurrentSessionData { get; set; }

    void Initialize();
    void AddLogNote(string logContent);
    void RevertChangesOfCurrentSession();
    void UpdateCurrentSessionLogNotes();
    void CreateActivityLogForCurrentSession();
    void AddFullReportData(string filename);
    void DeleteActivityLog(VehicleHistoryModel vehicleHistoryModel);
    void DeleteAllActivityLog(string vin);
    ActivityLogModel GetActivityLogForSession(string sessionId);
    void AddStartRecording();
    /// <summary>
    /// Stop takes the recording's file name and duration while start takes nothing, so the pair
    /// brackets one recording.
    /// </summary>
    void AddStopRecording(string recordingFileName, TimeSpan duration);
    void AddClearFaults(IEnumerable<IXvdsFaultCode> faultCodes);
    void RebuildActivityLogIndexFile();
    void AddLifeTripData(IEnumerable<ComponentModel> components);
  }
}
