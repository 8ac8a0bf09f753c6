/*
 * Declares the storage contract for vehicle history. It covers creating a session from a VIN, unit
 * number, platform info and components, and appending typed entries through the Add methods. It
 * also covers reading sessions and summaries, and deleting sessions by id, VIN or unit number.
 * None of the Add methods takes a session id or VIN, so the implementation's own state decides
 * which session receives an entry.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data
{
    public interface IVehicleHistoryStorage
    {
        void CreateSession(string vin, string unitNumber, string platformInfo, List<VehicleHistoryComponent> components);

        /// <summary>
        /// Each delete method hands failures back through an out list of exceptions rather than a
        /// return value, so callers inspect that list after the call.
        /// </summary>
        void DeleteSession(string sessionId, out List<Exception> exceptions);

        void DeleteSession(string sessionId, string vin, out List<Exception> exceptions);

        void DeleteAllSessionsByVin(string vin, out List<Exception> exceptions);

        void DeleteAllSessionsByUnitNumber(string unitNumber, out List<Exception> exceptions);

        /// <summary>
        /// This overload narrows unit-number deletion by VIN as well, and its first parameter is
        /// the VIN, not the unit number.
        /// </summary>
        void DeleteAllSessionsByUnitNumber(string vin, string unitNumber, out List<Exception> exceptions);

        List<VehicleHistorySessionSummary> VehicleHistorySessionSummaries { get; }

        /// <summary>
        /// Takes a session full name, unlike the delete methods, which take a session id.
        /// </summary>
        VehicleHistorySession GetSession(string sessionFullName);

        void AddChangeParameter(VehicleHistoryChangeParameter param);

        void AddClearFaults(List<VehicleHistoryComponent> components);

        void AddDetectedComponents(List<VehicleHistoryComponent> components);

        void AddFullReportData(string fileName);

        /// <summary>
        /// Accepts any IEnumerable, unlike the other Add methods, which require a List.
        /// </summary>
        void AddLifeTripData(IEnumerable<VehicleHistoryComponent> components);

        void AddLogNote(string logContent);

        void AddReceivedFaults(List<VehicleHistoryComponent> components);

        void AddScannedComponents(List<VehicleHistoryComponent> components);

        void AddScannedFaults(List<VehicleHistoryComponent> components);

        void AddStartRecording();

        void AddStopRecording(string recordingFileName, TimeSpan duration);

        void AddTestResult(VehicleHistoryTestResult vehicleHistoryTest);

        VehicleHistorySession GetCurrentSession();

        List<VehicleHistoryComponent> GetScannedComponents();

        string GetVinAsSafeDirectoryName(string vin);

        void LoadSummaries();

        void MarkCorrupt(string sessionId);

        void MarkReadFailed(string sessionId);

        void RebuildIndexFile();

        void SaveScannedComponentsDetail(List<VehicleHistoryComponent> vehicleHistoryComponents);

        string GetActivityLogIndexFilePath();

        void UpdateLogNote(VehicleHistoryLogNote logNote);

    }
}
