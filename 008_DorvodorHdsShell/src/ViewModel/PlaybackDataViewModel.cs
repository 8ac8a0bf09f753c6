/*
 * Exposes the state of the playback data page: the recorded modules, commands for activating and
 * leaving the view, graphing and clearing, commands that add datapoints to the graph or remove
 * them from it, the graph button text and two selection flags.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class PlaybackDataViewModel : ViewModelBase
    {
        private readonly IPlaybackService _playbackService;
        private readonly INavigationService _navigationService;
        private readonly ISettingsService _settingsService;

        #region Commands
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private RelayCommand _graphCommand;
        private RelayCommand _clearAllCommand;
        /// <summary>
        /// Typed on object, so the command takes whatever parameter the binding supplies.
        /// </summary>
        private RelayCommand<object> _addToGraphCommand;
        private RelayCommand<object> _removeFromGraphCommand;
        private ObservableCollection<ModuleModel> _modules;
        private string _graphButtonText;
        private List<DatapointModel> _playbackDatapoints;
        private bool _datapointsSelected;
        private bool _datapointsSelectedForGraphing;
        #endregion

        #region Getters/Setters
        public ObservableCollection<ModuleModel> Modules
        {
            get
            {
                // Modules has only a getter, so the collection instance can only be replaced
                // inside the class; bound views follow item changes through the
                // ObservableCollection's own notifications.
                return _modules;
            }
        }

        public string GraphButtonText
        {
            get { return _graphButtonText; }
            // These setters raise their notification on every assignment, with no equality check,
            // so setting the same value still refreshes bound controls.
            set { _graphButtonText = value; RaisePropertyChanged("GraphButtonText"); }
        }

        public RelayCommand<object> AddToGraphCommand
        {
            get { return _addToGraphCommand; }
        }

        public RelayCommand<object> RemoveFromGraphCommand
        {
            get { return _removeFromGraphCommand; }
        }

        public RelayCommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }

        public RelayCommand ViewDeactivatedCommand
        {
            get { return _viewDeactivatedCommand; }
        }

        public RelayCommand GraphCommand
        {
            get { return _graphCommand; }
        }

        public RelayCommand ClearAllCommand
        {
            get { return _clearAllCommand; }
        }

        public bool DatapointsSelected
        {
            get { return _datapointsSelected; }
            set { _datapointsSelected = value; RaisePropertyChanged("DatapointsSelected"); }
        }

        public bool DatapointsSelectedForGraphing
        {
            get { return _datapointsSelectedForGraphing; }
            set { _datapointsSelectedForGraphing = value; RaisePropertyChanged("DatapointsSelectedForGraphing"); }
        }
        #endregion
    }
}
