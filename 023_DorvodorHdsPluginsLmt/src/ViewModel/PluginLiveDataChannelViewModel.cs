/*
 * Holds the state that one chart line binds to: its color, its name, the datapoint it plots, the
 * visible X window and a data series with a fixed first-in-first-out capacity. The live graph view
 * model appends points to the series and moves the window on each tick; Reset empties the series.
 */
#region Using

using System.Windows.Media;

using GalaSoft.MvvmLight;

using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;

using Dorvodor.Xvds;

#endregion

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class PluginLiveDataChannelViewModel : ViewModelBase
    {
        #region Fields

        private readonly int size;

        private Color color;

        private IXyDataSeries<double, double> channelDataSeries;

        private DoubleRange xVisibleRange;

        #endregion

        #region Constructors

        public PluginLiveDataChannelViewModel(int size, Color color)
        {
            this.size = size;
            this.SeriesColor = color;

            // With a FIFO capacity the series keeps only the newest size points and drops the
            // oldest as new ones arrive; at 3000, the 3001st append removes the first point.
            this.ChannelDataSeries = new XyDataSeries<double, double>
                                     {
                                         FifoCapacity = size
                                     };
        }

        #endregion

        #region Properties

        public string ChannelName { get; set; }

        public IXvdsDatapoint Datapoint { get; set; }

        public Color SeriesColor
        {
            get
            {
                return this.color;
            }

            set
            {
                this.color = value;
                RaisePropertyChanged("SeriesColor");
            }
        }

        public IXyDataSeries<double, double> ChannelDataSeries
        {
            get
            {
                return this.channelDataSeries;
            }

            set
            {
                this.channelDataSeries = value;
                RaisePropertyChanged("ChannelDataSeries");
            }
        }

        public DoubleRange XVisibleRange
        {
            get
            {
                return this.xVisibleRange;
            }

            set
            {
                // Notifies only when the range actually changes, so assigning an equal range
                // raises no change notification.
                if (!value.Equals(this.xVisibleRange))
                {
                    this.xVisibleRange = value;
                    RaisePropertyChanged("XVisibleRange");
                }
            }
        }
        /// <summary>
        /// Returns empty text when no datapoint is set; it raises no notification, so bindings see
        /// the value read at binding time.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                if (Datapoint != null)
                {
                    return Datapoint.Units;
                }
                return string.Empty;
            }
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            // Clears the points but keeps the series object, so existing bindings to
            // ChannelDataSeries stay attached.
            this.channelDataSeries.Clear();
        }

        #endregion
    }
}
