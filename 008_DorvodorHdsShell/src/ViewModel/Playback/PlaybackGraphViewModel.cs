/*
 * Holds the state of the playback graph screen: the chart's renderable series, the datapoints
 * being played, one PlaybackChannelViewModel per channel, and the current position time as text.
 * The constructor resolves the playback and settings services from ServiceLocator and wraps
 * ExecuteViewActivatedCommand and ExecuteViewDeactivatedCommand in RelayCommands for the view to
 * invoke. The four data properties carry Newtonsoft JsonProperty names so they serialize under
 * fixed keys, and their setters raise no change notification.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Shell.Services;
using GalaSoft.MvvmLight.CommandWpf;
using Newtonsoft.Json;
using System.Windows;
using Dorvodor.Hds.Common;
using Dorvodor.IQ.Platform;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Hds.Common.Models;
using SciChart.Charting.Visuals.RenderableSeries;

using SciChart.Data.Model;

namespace Dorvodor.Hds.Shell.ViewModel.Playback
{
    public partial class PlaybackGraphViewModel : ViewModelBase
    {
        #region Private Fields
        private readonly IPlaybackService _svcPlayback;
        private readonly ISettingsService _svcSettings;

        /// <summary>
        /// Datapoints and ChannelViewModels start as empty collections, while chartSeries starts
        /// null until assigned; IsDataAvailable treats that null as no data.
        /// </summary>
        List<DatapointModel> datapoints = new List<DatapointModel>();
        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        private ObservableCollection<PlaybackChannelViewModel> channelViewModels = new ObservableCollection<PlaybackChannelViewModel>();
        private ObservableCollection<IRenderableSeries> chartSeries;
        private string currentPositionTime;
        #endregion Private Fields

        #region Construction

        public PlaybackGraphViewModel()
        {
            _svcPlayback = ServiceLocator.GetService<IPlaybackService>();
            _svcSettings = ServiceLocator.GetService<ISettingsService>();

            viewActivatedCommand = new RelayCommand(ExecuteViewActivatedCommand);
            viewDeactivatedCommand = new RelayCommand(ExecuteViewDeactivatedCommand);
        }

        #endregion Construction

        #region Commands

        public RelayCommand ViewActivatedCommand => viewActivatedCommand;
        public RelayCommand ViewDeactivatedCommand => viewDeactivatedCommand;

        #endregion Commands

        #region Properties

        public bool IsDataAvailable 
        {
            get
            {
                // A null ChartSeries makes the null-conditional Any() yield null, the lifted
                // negation keeps it null, and the ?? true turns it into true, so null and empty
                // both return false here. Past this check, the first series holding at least one
                // point returns true: series with counts 0 and 5 give true on the second, and
                // counts 0 and 0 fall through to false.
                if (!ChartSeries?.Any() ?? true)
                { 
                    return false;
                }

                foreach(var chart in ChartSeries)
                {
                    if(chart.DataSeries.Count > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        [JsonProperty("ChartSeries")]
        public ObservableCollection<IRenderableSeries> ChartSeries
        {
            get => chartSeries;
            set => chartSeries = value;
        }
        [JsonProperty("Datapoints")]
        public List<DatapointModel> Datapoints
        {
            get => datapoints;
            set => datapoints = value;
        }
        [JsonProperty("ChannelViewModels")]
        public ObservableCollection<PlaybackChannelViewModel> ChannelViewModels
        {
            get => channelViewModels;
            set => channelViewModels = value;
        }
        [JsonProperty("CurrentPositionTime")]
        public string CurrentPositionTime
        {
            get => currentPositionTime;
            set => currentPositionTime = value;
        }
        #endregion Properties
    }
}
