/*
 * Row model for the vehicle history lists. It wraps a stored session summary together with whether
 * that session is kept locally, on the sharing server, or in both places. The presence value picks
 * both the hint text and the synchronisation mark, and VIN-derived values are decoded again on
 * each read. The parameterless constructor gives an empty local summary, and callers fill the
 * remaining settable properties for vehicle rows.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using Dorvodor.Hds.Shell.VehicleHistorySync;
    using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
    using Dorvodor.VehicleHistory.Data;
    using System;
    using System.Collections.Generic;

    public class VehicleHistorySessionSummaryModel
    {
        #region Fields

        private readonly SynchronizationStatusImage _syncImage;
        private readonly VehicleHistorySessionSummary _sessionSummary;
        private SessionPresence _sessionPresence;
        private int _count;

        #endregion Fields

        public VehicleHistorySessionSummaryModel(VehicleHistorySessionSummary sessionSummary, SessionPresence sessionPresence)
        {
            _sessionSummary = sessionSummary;
            _sessionPresence = sessionPresence;
        }

        #region Properties

        public bool IsFromCloud => _sessionSummary.IsFromCloud;

        public SessionPresence SessionPresence
        {
            get { return _sessionPresence; }
            set { _sessionPresence = value; }
        }

        /// <summary>
        /// Any presence other than CloudAndLocal and LocalStorage falls through to the
        /// download-only text.
        /// </summary>
        public string SourceImageHint { get { return (SessionPresence == SessionPresence.CloudAndLocal ? "Session available for upload and download" : SessionPresence == SessionPresence.LocalStorage ? "Session available for upload" : "Session available for download from DORVODOR Vehicle History Sharing Server"); } }

        /// <summary>
        /// Makes the same three-way choice as the hint, returning one of the
        /// SynchronizationStatusImage texts.
        /// </summary>
        public string SourceImagePath { get { return (SessionPresence == SessionPresence.CloudAndLocal ? SynchronizationStatusImage.CloudExistsOnCloud : SessionPresence == SessionPresence.LocalStorage ? SynchronizationStatusImage.CloudExistsOnlyLocal : SynchronizationStatusImage.CloudDoNotExistsOnCloud); } }
        public int LogNoteCount => _sessionSummary.LogNoteCount;

        /// <summary>
        /// Places the count in a fixed sentence, so 2 gives "Session contains 2 log note(s)."
        /// </summary>
        public string LogNoteCountText => $"Session contains {LogNoteCount} log note(s).";
        public string RecordingCountText => $"Session contains {this._sessionSummary.RecordingCount} recordings";
        public string ReportCountText => $"Session contains {this._sessionSummary.ReportCount} reports";
        public string Filename => _sessionSummary.Filename;
        /// <summary>
        /// Setting Vin writes through to the wrapped summary, so each VIN-derived property reads
        /// the new value.
        /// </summary>
        public string Vin { get => _sessionSummary.Vin; set => _sessionSummary.Vin = value; }
        public string UnitNumber => _sessionSummary.UnitNumber;
        public DateTime CreationDate => _sessionSummary.CreationDate;
        public string Session => _sessionSummary.SessionId;
        public List<string> Components => _sessionSummary.Components;
        /// <summary>
        /// Each read builds a new Vin from the current text, so there is no cached result to go
        /// stale.
        /// </summary>
        public bool IsVinValid => new Dorvodor.Vehicle.Vin(Vin).IsValid;
        /// <summary>
        /// These read the vehicle info decoded from the VIN.
        /// </summary>
        public string ModelYear => new Dorvodor.Vehicle.Vin(Vin).GetModelYear();
        /// <summary>
        /// Comes from the VIN's manufacturer decoding, not from VehicleMake.
        /// </summary>
        public string Make => new Dorvodor.Vehicle.Vin(Vin).GetManufacturer();

        #endregion Properties

        #region IVehicleHistorySessionPresence

        /// <summary>
        /// Set and read by callers; nothing in this class computes it.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        #endregion

        /// <summary>
        /// A row of the vehicle history lists: a vehicle, or one of its sessions.
        /// </summary>
        public VehicleHistorySessionSummaryModel() : this(new VehicleHistorySessionSummary(), SessionPresence.LocalStorage)
        {
        }

        public int Id { get; set; }
        public string VehicleYear { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        /// <summary>
        /// These stay null until a caller sets them.
        /// </summary>
        public DateTime? StartDateTimeUtc { get; set; }
        public DateTime? EndDateTimeUtc { get; set; }
        public TimeSpan? Duration { get; set; }

        /// <summary>
        /// The distance read at the session's end and at its start.
        /// </summary>
        public VehicleHistorySessionSummary[] TripDistance { get; set; }
        public string TelltaleStatus { get; set; }
        public string DTCStatus { get; set; }
        public int NumberOfFaults { get; set; }
    }

    /// <summary>
    /// Marks of where a session is kept, shown beside it.
    /// </summary>
    public class SynchronizationStatusImage
    {
        /// <summary>
        /// These texts are the values that SourceImagePath returns.
        /// </summary>
        public const string CloudExistsOnCloud = "cloud and local";
        public const string CloudExistsOnlyLocal = "local only";
        public const string CloudDoNotExistsOnCloud = "cloud only";
    }
}
