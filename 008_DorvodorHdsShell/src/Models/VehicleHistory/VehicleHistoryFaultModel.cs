/*
 * Read-only view of one stored fault that passes each field through from the stored fault. It adds
 * a status colour, a Name alias for Id, and a numeric occurrence count parsed from the text Count.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using GalaSoft.MvvmLight;
    using Dorvodor.VehicleHistory.Data;
    using System.Windows.Media;

    public class VehicleHistoryFaultModel 
    {
        #region Fields

        private readonly VehicleHistoryFault _vehicleHistoryFault;

        #endregion Fields

        #region Properties

        public bool IsPid => _vehicleHistoryFault.IsPid;
        public bool IsActive => _vehicleHistoryFault.IsActive;
        public string Id => _vehicleHistoryFault.Id;
        public string IdType => _vehicleHistoryFault.IdType;
        public string Description => _vehicleHistoryFault.Description;
        public string FmiDescription => _vehicleHistoryFault.FmiDescription;
        public string Fmi => _vehicleHistoryFault.Fmi;
        public string FtbDescription => _vehicleHistoryFault.FtbDescription;
        public string Ftb => _vehicleHistoryFault.Ftb;
        public string Count => _vehicleHistoryFault.Count;
        public string State => _vehicleHistoryFault.State;
        public string ReportingEcuProtocol => _vehicleHistoryFault.ReportingEcuProtocol;
        public string ReportingEcuSourceAddress => _vehicleHistoryFault.ReportingEcuSourceAddress;
        /// <summary>
        /// Active faults show red, the others orange.
        /// </summary>
        public SolidColorBrush StatusColor => _vehicleHistoryFault.IsActive ? Brushes.Red : Brushes.Orange;

        public VehicleHistoryFaultModel(VehicleHistoryFault vehicleHistoryFault)
        {
            _vehicleHistoryFault = vehicleHistoryFault;
        }

        /// <summary>
        /// Returns Id, so a fault is listed under its id.
        /// </summary>
        public string Name => Id;

        /// <summary>
        /// Count is text; anything int.TryParse rejects, such as null, an empty string or "3x",
        /// counts as 0.
        /// </summary>
        public int Occurrences => int.TryParse(Count, out var count) ? count : 0;
        #endregion Properties
    }
}
