using GalaSoft.MvvmLight;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common.Models
{
    /// <summary>
    /// One datapoint as a list row: its description and its value with units, refreshed from each
    /// received datapoint. Built without a datapoint it is a plain row whose texts the caller sets.
    /// </summary>
    public class DatapointModel : ObservableObject
    {
        private IXvdsDatapoint datapoint;
        private string description;
        private string valueWithUnit;

        public DatapointModel()
        {
        }

        public DatapointModel(IXvdsDatapoint datapoint)
        {
            UpdateDatapoint(datapoint);
        }

        public IXvdsDatapoint Datapoint
        {
            get { return datapoint; }
            private set { Set(ref datapoint, value); }
        }

        /// <summary>
        /// The datapoint's id, or 0 for a row without a datapoint.
        /// </summary>
        public uint Id => datapoint?.Id ?? 0;

        public int Udi => datapoint?.Udi ?? 0;

        public string EnglishValue => datapoint?.EnglishValue;

        public string Description
        {
            get { return description; }
            set { Set(ref description, value); }
        }

        public string ValueWithUnit
        {
            get { return valueWithUnit; }
            set { Set(ref valueWithUnit, value); }
        }

        /// <summary>
        /// Takes the datapoint's latest long description and value with units.
        /// </summary>
        public virtual void UpdateDatapoint(IXvdsDatapoint datapoint)
        {
            Description = datapoint.LongDescription;
            UpdateDatapointValue(datapoint);
        }

        /// <summary>
        /// Takes the datapoint's latest value only, keeping the description.
        /// </summary>
        public void UpdateDatapointValue(IXvdsDatapoint datapoint)
        {
            Datapoint = datapoint;
            ValueWithUnit = datapoint.ValueWithUnit;
            RaisePropertyChanged(nameof(EnglishValue));
        }
    }
}
