/*
 * Holds what one SciChart XY chart needs: the datapoints for each axis, their visible ranges and a
 * data series of double pairs. The axis titles are the units of the current datapoints.
 */
namespace Dorvodor.Hds.Plugin.Torronix.Model
{
    using GalaSoft.MvvmLight;
    using global::Dorvodor.Hds.Common.Models;
    using SciChart.Charting.Model.DataSeries;
    using SciChart.Data.Model;

    /// <summary>
    /// The custom graph model.
    /// </summary>
    public class CustomGraphModel : ObservableObject
    {
        private DatapointModel xDatapointModel;
        private DatapointModel yDatapointModel;

        /// <summary>
        /// Gets or sets the x datapoint model.
        /// </summary>
        public DatapointModel XDatapointModel
        {
            get
            {
                return xDatapointModel;
            }

            set
            {
                // Set with the property name raises PropertyChanged for XDatapointModel;
                // XAxisTitle is notified as well when the model changes.
                if (Set(ref xDatapointModel, value, "XDatapointModel"))
                {
                    RaisePropertyChanged("XAxisTitle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the y datapoint model.
        /// </summary>
        public DatapointModel YDatapointModel
        {
            get
            {
                return yDatapointModel;
            }

            set
            {
                // Same rule as XDatapointModel: YDatapointModel is notified, and a bound
                // YAxisTitle is notified as well when the model changes.
                if (Set(ref yDatapointModel, value, "YDatapointModel"))
                {
                    RaisePropertyChanged("YAxisTitle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the x range.
        /// </summary>
        public DoubleRange XVisibleRange { get; set; }

        /// <summary>
        /// Gets or sets the y range.
        /// </summary>
        public DoubleRange YVisibleRange { get; set; }

        /// <summary>
        /// Gets the y axis title.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                // A model without a datapoint gives an empty title instead of null units.
                if (yDatapointModel.Datapoint != null)
                {
                    return yDatapointModel.Datapoint.Units;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the x axis title.
        /// </summary>
        public string XAxisTitle
        {
            get
            {
                if (xDatapointModel.Datapoint != null)
                {
                    return xDatapointModel.Datapoint.Units;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the data series.
        /// </summary>
        public IXyDataSeries<double, double> DataSeries { get; set; }
    }
}
