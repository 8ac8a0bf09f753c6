/*
 * Holds the display state of one playback chart channel: its name, snapshot parameter, series
 * colour, XY data series, visible X range and Y axis title, plus a separate data series slot and
 * renderable series slot. Every member is a plain get and set over a field or an auto-property,
 * and no setter raises PropertyChanged, so a bound view picks up a later assignment only when it
 * reads the property again.
 */
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.IQ.Snapshot;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;

namespace Dorvodor.Hds.Shell.ViewModel.Playback
{
    public class PlaybackChannelViewModel : ViewModelBase
    {
        private readonly IRenderableSeries _renderSeries;

        private Color color;
        private IXyDataSeries<double, double> channelDataSeries;
        private DoubleRange visibleRange;
        private string yAxisTitle;

        /// <summary>
        /// ChannelName and SnapshotParameterDetail start null and stay null until a caller assigns
        /// them.
        /// </summary>
        private string channelName = null;
        private SnapshotParameterDetail snapshotParameterDetail = null;

        public string ChannelName
        {
            get { return channelName; }
            set { channelName = value; }
        }

        public SnapshotParameterDetail SnapshotParameterDetail
        {
            get { return snapshotParameterDetail; }
            set { snapshotParameterDetail = value; }
        }

        public Color SeriesColor
        {
            get => color;
            set => color = value;
        }

        public IXyDataSeries<double, double> ChannelDataSeries
        {
            get => channelDataSeries;
            set => channelDataSeries = value;
        }

        public DoubleRange XVisibleRange
        {
            get => visibleRange;
            set => visibleRange = value;
        }
        public string YAxisTitle
        {
            get => yAxisTitle;
            set => yAxisTitle = value;
        }

        /// <summary>
        /// DataSeries and RenderSeries are independent of ChannelDataSeries and of the readonly
        /// _renderSeries field; nothing in this class copies a value from one to another.
        /// </summary>
        public IDataSeries DataSeries { get; set; }

        public IRenderableSeries RenderSeries { get; set; }
    }
}
