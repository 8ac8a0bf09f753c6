/*
 * Describes one plotted channel of the live graph: the name, the datapoint it follows, its colour,
 * the XY series that is drawn and the visible X range. None of the setters raises a change
 * notification, so a bound chart sees a value set later only when it reads the property again.
 */
using System.Windows.Media;
using GalaSoft.MvvmLight;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LiveDataChannelViewModel : ViewModelBase
    {
        private Color _seriesColor;
        private IXyDataSeries<double, double> _channelDataSeries;
        private DoubleRange _xVisibleRange;
        private string _channelName;
        private IXvdsDatapoint _datapoint;

        public string ChannelName
        {
            get { return _channelName;}
            set { _channelName = value; }
        }
        public IXvdsDatapoint Datapoint
        {
            get { return _datapoint;}
            set { _datapoint = value; }
        }
        public Color SeriesColor 
        { 
            get { return _seriesColor; } 
            set { _seriesColor = value;}
        }
        public IXyDataSeries<double, double> ChannelDataSeries 
        {
            get { return _channelDataSeries; }
            set { _channelDataSeries = value; }
        }
        public DoubleRange XVisibleRange
        {
            get { return _xVisibleRange; }
            set { _xVisibleRange = value; }
        }
        
        /// <summary>
        /// Adds the units in parentheses only when a datapoint with non-null units is set, e.g.
        /// name "Speed" and units "mph" give "Speed (mph)". Otherwise the bare name is returned,
        /// which may be null.
        /// </summary>
        public string YAxisTitle 
        { 
            get
            {
                if (_datapoint != null && _datapoint.Units != null)
                    return _channelName + " (" + _datapoint.Units + ")";
                else
                    return _channelName;
            }
        }
    }
}
