/*
 * Holds what the playback graph view shows: the chart series, one channel view model per plotted
 * channel, the datapoints to plot, a data-available flag and the view's activation commands.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class PlaybackGraphViewModel : ViewModelBase
    {
        private readonly IPlaybackService _playbackService;
        private readonly ISettingsService _settingsService;

        private List<DatapointModel> _playbackDatapoints;
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private ObservableCollection<PlaybackChannelViewModel> _channelViewModels;
        private ObservableCollection<IChartSeriesViewModel> _chartSeries;
        private bool _isDataAvailable;

        #region Getters/Setters
        public ObservableCollection<IChartSeriesViewModel> ChartSeries
        {
            get { return _chartSeries; }
        }
        /// <summary>
        /// No setter and no notification, so a view reads this when it binds.
        /// </summary>
        public bool IsDataAvailable
        {
            get { return _isDataAvailable; }
        }
        public List<DatapointModel> Datapoints
        {
            get { return _playbackDatapoints; }
            set { _playbackDatapoints = value; }
        }

        public RelayCommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }

        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return _viewDeactivatedCommand;
            }
        }

        public ObservableCollection<PlaybackChannelViewModel> ChannelViewModels
        {
            get { return _channelViewModels; }
            // Replacing ChannelViewModels raises a notification; ChartSeries, an
            // ObservableCollection, reports added and removed series itself, while Datapoints is a
            // plain list and raises nothing.
            set { _channelViewModels = value; RaisePropertyChanged("ChannelViewModels"); }
        }
        #endregion
    }
}
