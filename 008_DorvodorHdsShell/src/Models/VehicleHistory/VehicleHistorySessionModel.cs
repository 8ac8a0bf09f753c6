namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using GalaSoft.MvvmLight;
    using Dorvodor.VehicleHistory.Data;
    using System;

    /// <summary>
    /// Wraps one stored session together with its entry models.
    /// </summary>
    public class VehicleHistorySessionModel : ObservableObject
    {
        #region Fields

        private readonly VehicleHistorySession _session;
        private readonly VehicleHistoryEntryModel[] _entries;

        #endregion Fields

        #region Properties

        /// <summary>
        /// These pass-throughs throw if the wrapped session is null.
        /// </summary>
        public string SessionId => _session.SessionId;
        public DateTime CreationDateTime => _session.CreationDateTime;
        public string Vin => _session.Vin;

        public VehicleHistoryEntryModel[] Entries => _entries;

        #endregion Properties
    }
}
