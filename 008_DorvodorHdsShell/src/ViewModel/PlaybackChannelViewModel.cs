/*
 * Describes one channel of recorded playback data for a chart: its name, snapshot parameter,
 * colour, X-Y data series, visible X range, axis title and renderable series. It implements
 * IChartSeriesViewModel through DataSeries and RenderSeries, so a chart bound to a collection of
 * these can draw each channel. The setters write the new value to debug output and raise no change
 * notification, so values have to be set before the chart reads them.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using GalaSoft.MvvmLight;
using Dorvodor.IQ.Snapshot;
using System.Diagnostics;
using System.Windows.Media;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class PlaybackChannelViewModel : ViewModelBase, IChartSeriesViewModel
    {
        private Color _seriesColor;
        /// <summary>
        /// One field backs both ChannelDataSeries and DataSeries, so setting either one changes the
        /// other.
        /// </summary>
        private Abt.Controls.SciChart.Model.DataSeries.IXyDataSeries<double, double> _channelDataSeries;
        private IRenderableSeries _renderSeries;
        private DoubleRange _xVisibleRange;
        private string _yAxisTitle;
        private string _channelName;
        private SnapshotParameterDetail _snapshotParameterDetail;

        #region Getters/Setters
        public string ChannelName
        {
            get { return _channelName; }
            set
            {
                _channelName = value;
                // Debug output appears only in builds where DEBUG is defined.
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update ChannelName: " + _channelName);
            }
        }

        public SnapshotParameterDetail SnapshotParameterDetail
        {
            get { return _snapshotParameterDetail; }
            set
            {
                _snapshotParameterDetail = value;
                // A null value appends nothing to the line, since string concatenation treats null
                // as empty.
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update SnapshotParameterDetails: " + _snapshotParameterDetail);
            }
        }

        public Color SeriesColor
        {
            get { return _seriesColor; }
            set
            {
                _seriesColor = value;
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update SeriesColor: " + _seriesColor);
            }
        }

        public Abt.Controls.SciChart.Model.DataSeries.IXyDataSeries<double, double> ChannelDataSeries
        {
            get { return _channelDataSeries; }
            set
            {
                _channelDataSeries = value;
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update ChannelDataSeries: " + _channelDataSeries);
            }
        }

        public DoubleRange XVisibleRange
        {
            get { return _xVisibleRange; }
            set
            {
                _xVisibleRange = value;
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update XVisibleRange: " + _xVisibleRange);
            }
        }

        public string YAxisTitle
        {
            get { return _yAxisTitle; }
            set
            {
                _yAxisTitle = value;
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update YAxisTitle: " + _yAxisTitle);
            }
        }

        public Abt.Controls.SciChart.Model.DataSeries.IDataSeries DataSeries
        {
            get { return _channelDataSeries; }
            // The cast throws InvalidCastException for any series that is not an X-Y series of
            // doubles; a null value passes through.
            set { _channelDataSeries = (Abt.Controls.SciChart.Model.DataSeries.IXyDataSeries<double, double>)value; }
        }

        public IRenderableSeries RenderSeries
        {
            get { return _renderSeries; }
            set
            {
                _renderSeries = value;
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update IRenderableSeries: " + _renderSeries);
            }
        }
        #endregion
    }
}
