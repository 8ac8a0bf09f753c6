using System;
using System.Collections.Generic;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Common.Services
{
    /// <summary>
    /// The service provided by HDS to accept vehicle history recordings from plugins.
    /// </summary>
    public interface IVehicleHistoryStorageService        
    {
		/// <summary>
		/// Event to announce when the log activity bit index file is being modified by the history storage service
		/// </summary>
		event EventHandler ActivityLogIndexFileChanged;

		/// <summary>
		/// Event to notify vehicle history viewer listeners that a log note has been added from a plugin i.e. cat log 
		/// </summary>
		event EventHandler LogNoteAdded;

		/// <summary>
		/// Event to announce when a recording has been added via the IVehicleHistoryStorageService
		/// </summary>
		event EventHandler RecordingAdded;

		/// <summary>
		/// Event to announce when a module component summary has been added via the IVehicleHistoryStorageService
		/// </summary>
		event EventHandler ComponentAdded;

		/// <summary>
		/// Event to announce when a clear fault batch has been added via the IVehicleHistoryStorageService
		/// </summary>
		event EventHandler ClearFaultsAdded;

		/// <summary>
		/// Event to announce when a scanned faults batch has been added via the IVehicleHistoryStorageService
		/// </summary>
		event EventHandler ScannedFaultsAdded;

		/// <summary>
		/// Event to announce when a fault has been added via the IVehicleHistoryStorageService
		/// </summary>
		event EventHandler FaultAdded;

		/// <summary>
		/// Get a list of all sessions available to the user.
		/// </summary>
		List<VehicleHistorySessionSummary> VehicleHistorySessionSummaries { get; }

		/// <summary>
		/// Gets or sets a value indicating whether user is viewing the current session.
		/// </summary>
		bool ViewingCurrentSession { get; set; }

		/// <summary>
		/// Get the current session being recorded in Vehicle History. Creates a new session if a session is not already in progress.
		/// </summary>
		/// <returns>The current session.</returns>
		VehicleHistorySession GetCurrentSession();

		/// <summary>
		/// Handle each vehicle history log write.
		/// </summary>
		/// <param name="logContent">Vehicle History log content.</param>
		void AddLogNote(string logContent);

		/// <summary>
		/// Updates an existing log note in the session.
		/// </summary>
		/// <param name="logNote">Log object to update that includes the values to update.</param>
		void UpdateLogNote(VehicleHistoryLogNote logNote);

		/// <summary>
		/// Create a new session.
		/// </summary>
		void CreateSession();

		/// <summary>
		/// This method copies the session at time VIN or session header changed when the previous session was still active.
		/// This method reads from vehicle.fullframe and writes out a new vehicle.fullframe in the new session.
		/// Must be called before LogNoteAdded event is triggered on the CoreService.
		/// </summary>
		/// <param name="filename">Filename of the fullframe file.</param>
		void AddFullReportData(string filename);

        /// <summary>
        /// Deletes a particular session.
        /// </summary>
        /// <param name="sessionId">sessionId to delete.</param>
        void DeleteSession(string sessionId);

	    /// <summary>
		/// Delete vehicle history for a specific vin.
		/// </summary>
		/// <param name="vin">
		/// Vin for which we need to delete the history.
		/// </param>
		void DeleteAllSessions(string vin);

		/// <summary>
		/// Get the specified session.
		/// </summary>
		/// <param name="sessionId"> Session Id to be used. </param>
		/// <returns>An instance of the session.</returns>
		VehicleHistorySession GetSession(string sessionId);

		/// <summary>
		/// Adds recording start event to vehicle history
		/// </summary>
		void AddStartRecording();

		/// <summary>
		///  Adds recording end event to vehicle history
		/// </summary>
		/// <param name="recordingFileName">Name of recording file</param>
		/// <param name="duration">Duration of recording</param>
		void AddStopRecording(string recordingFileName, TimeSpan duration);

		/// <summary>
		/// Adds a test result to vehicle history
		/// </summary>
		/// <param name="vehicleHistoryTest">test to log</param>
		void AddTestResult(VehicleHistoryTestResult vehicleHistoryTest);

		/// <summary>
		/// Adds clear faults event to vehicle history, with the faults cleared.
		/// Session is required, so make sure one exists.
		/// </summary>
		void AddClearFaults(IEnumerable<Dorvodor.Xvds.IXvdsFaultCode> faultCodes);

		/// <summary>
		/// Rebuilds the ActivityLogIndex.xml file by emptying it, checking each log for activity and write it as needed.
		/// </summary>
		void RebuildActivityLogIndexFile();

		/// <summary>
		/// Adds a life trip data.
		/// </summary>
		/// <param name="components">The components.</param>
		void AddLifeTripData(IEnumerable<VehicleHistoryComponent> components);

		/// <summary>
		/// Loads the summaries.
		/// </summary>
		void LoadSummaries();

		/// <summary>
		/// Add a parameter that was changed.
		/// </summary>
		/// <param name="param">parameter that changed to add to vehicle history.</param>
		void AddChangeParameter(VehicleHistoryChangeParameter param);

		/// <summary>
		/// Gets or sets a value indicating whether the session list is being loaded.
		/// </summary>
		bool DataSyncInProgress { get; set; }

		/// <summary>
		/// The session summaries LoadVehicleSummaryGroups found, one group per session, oldest first.
		/// </summary>
		List<List<VehicleHistorySessionSummary>> SessionSummaries { get; }

		/// <summary>
		/// Loads the sessions of a VIN or unit number (all of them when filter is null), or of a date filter of HdsConstants
		/// (HdsConstants.Custom: from startDate to endDate) into SessionSummaries; false when nothing could be read.
		/// </summary>
		bool LoadVehicleSummaryGroups(string filter, Entities.VehicleHistoryFilterBy filterBy, DateTime? startDate, DateTime? endDate);

		/// <summary>
		/// Year, make and model of a vehicle, as far as its VIN tells them.
		/// </summary>
		Entities.VehicleInformation GetVehicleInformation(int? id, string vin);

		/// <summary>
		/// Writes fault codes read from the vehicle into its session, one component per module: as received
		/// faults, or as scanned faults.
		/// </summary>
		System.Threading.Tasks.Task WriteFaultCodes(string vin, IEnumerable<Dorvodor.Xvds.IXvdsFaultCode> faultCodes, bool scanned);

		/// <summary>
		/// Writes manufacturer fault codes into the vehicle's session as received faults of the OEM component.
		/// </summary>
		System.Threading.Tasks.Task WriteManufacturerFaultCodes(string vin, IEnumerable<Dorvodor.Xvds.IXvdsFaultCode> faultCodes);
	}
}
