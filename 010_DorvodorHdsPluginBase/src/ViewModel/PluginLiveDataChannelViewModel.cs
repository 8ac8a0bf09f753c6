using System.Windows.Media;
using GalaSoft.MvvmLight;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Base.ViewModel
{
    /// <summary>
    /// ViewModel for a data channel displayed by the <see cref="PluginLiveGraphViewModel"/>.
    /// </summary>
    public class PluginLiveDataChannelViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the SeriesColor property.
        /// </summary>
        private Color color;

        /// <summary>
        /// Stores the data series of datapoints that make up the graph
        /// </summary>
        private IXyDataSeries<double, double> channelDataSeries;

        /// <summary>
        /// Backing field for the XVisibleRange property.
        /// </summary>
        private DoubleRange xVisibleRange;

        /// <summary>
        /// Backing field for the YVisibleRange property.
        /// </summary>
        private DoubleRange yVisibleRange;

        /// <summary>
        /// Backing field for the YRangeMode property.
        /// </summary>
        private AutoRange yRangeMode = AutoRange.Always;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginLiveDataChannelViewModel"/> class.
        /// </summary>
        /// <param name="size">The size of the channel.</param>
        /// <param name="color">The default color of the channel.</param>
        public PluginLiveDataChannelViewModel(int size, Color color)
        {
            SeriesColor = color;
            ChannelDataSeries = new XyDataSeries<double, double> { FifoCapacity = size };
        }

        /// <summary>
        /// Gets or sets the name of the channel.
        /// </summary>
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the Datapoint.
        /// </summary>
        public IXvdsDatapoint Datapoint { get; set; }

        /// <summary>
        /// Gets or sets the color of the channel displayed in the datagrid below the chart.
        /// </summary>
        public Color SeriesColor
        {
            get
            {
                return this.color;
            }

            set
            {
                this.Set(ref this.color, value);
            }
        }

        /// <summary>
        /// Gets or sets the channel data series.
        /// </summary>
        public IXyDataSeries<double, double> ChannelDataSeries
        {
            get
            {
                return this.channelDataSeries;
            }

            set
            {
              this.Set(ref this.channelDataSeries, value);
            }
        }

        /// <summary>
        /// Gets or sets the X range of the chart.
        /// </summary>
        public DoubleRange XVisibleRange
        {
            get
            {
                return this.xVisibleRange;
            }

            set
            {
                this.Set(ref this.xVisibleRange, value);
            }
        }

        /// <summary>
        /// Gets or sets the Y range mode of the channel value.
        /// </summary>
        public AutoRange YRangeMode
        {
            get
            {
                return this.yRangeMode;
            }

            set
            {
                this.Set(ref this.yRangeMode, value);
            }
        }

        /// <summary>
        /// Gets or sets the Y range of the channel value.
        /// </summary>
        public DoubleRange YVisibleRange
        {
            get
            {
                return this.yVisibleRange;
            }

            set
            {
                if (this.Set(ref this.yVisibleRange, value))
                {
                    this.YRangeMode = AutoRange.Never;
                }
            }
        }

        /// <summary>
        /// Gets the Y axis title.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                if (this.Datapoint != null)
                {
                    return this.Datapoint.Units;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Resets the chart back to default values.
        /// </summary>
        public void Reset()
        {
            channelDataSeries.Clear();
        }
    }
}
