/*
 * Wraps a stored session and builds one entry model per entry at construction. Each entry model
 * receives the session's VIN and the current-session flag.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using GalaSoft.MvvmLight;
    using Dorvodor.VehicleHistory.Data;
    using System;
    using System.Linq;

    public class VehicleHistorySessionModel : ObservableObject
    {
        #region Fields

        private readonly VehicleHistorySession _session;
        private readonly VehicleHistoryEntryModel[] _entries;

        #endregion Fields

        public VehicleHistorySessionModel(VehicleHistorySession session, bool isCurrentSession)
        {
            _session = session;
            // A null entry array becomes an empty one, so Entries is never null.
            _entries = (session.Entries ?? new Dorvodor.VehicleHistory.Data.Entries.VehicleHistoryEntry[0])
                .Select(e => new VehicleHistoryEntryModel(e, session.Vin, isCurrentSession)).ToArray();
        }

        #region Properties

        public string SessionId => _session.SessionId;
        public DateTime CreationDateTime => _session.CreationDateTime;
        public string Vin => _session.Vin;

        public VehicleHistoryEntryModel[] Entries => _entries;

        #endregion Properties
    }
}
