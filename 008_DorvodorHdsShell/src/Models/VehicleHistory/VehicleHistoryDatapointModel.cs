/*
 * Exposes one recorded datapoint's description, its English and metric values and units, and a
 * combined English value-with-unit text.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
    using GalaSoft.MvvmLight;
    using Dorvodor.VehicleHistory.Data;

    public class VehicleHistoryDatapointModel : ObservableObject
    {
        #region Fields

        readonly VehicleHistoryDatapoint _vehicleHistoryDatapoint;
        private string _valueWithUnit;

        #endregion Fields

        public VehicleHistoryDatapointModel(VehicleHistoryDatapoint vehicleHistoryDatapoint)
        {
            _vehicleHistoryDatapoint = vehicleHistoryDatapoint;
            // Computed once from the English pair: value 55 and unit mph give "55 mph", and a null
            // unit leaves "55" with the trailing space trimmed. Setting ValueWithUnit later
            // replaces this text without any notification.
            _valueWithUnit = (EnglishValue + " " + EnglishUnits).Trim();
        }

        #region Properties
        public string Description => _vehicleHistoryDatapoint.Description;
        public string EnglishValue => _vehicleHistoryDatapoint.EnglishValue;
        public string MetricValue => _vehicleHistoryDatapoint.MetricValue;
        public string EnglishUnits => _vehicleHistoryDatapoint.EnglishUnits;
        public string MetricUnits => _vehicleHistoryDatapoint.MetricUnits;
        public string ValueWithUnit
        {
            get => _valueWithUnit;
            set => _valueWithUnit = value;
        }
        #endregion Properties
    }
}
