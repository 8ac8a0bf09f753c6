/*
 * Exposes the recorded modules for the playback faults view, with commands the view runs when it
 * is activated and deactivated.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using Dorvodor.Xvds.FaultsCollectors;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class PlaybackFaultsViewModel : ViewModelBase
    {
        private IPlaybackService _playbackService;
        
        #region Commands
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private ObservableCollection<ModuleModel> _modules;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Read-only from outside; bound views follow item changes through the
        /// ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<ModuleModel> Modules
        {
            get
            {
                return _modules;
            }
        }

        public RelayCommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }

        public RelayCommand ViewDeactivatedCommand
        {
            get { return _viewDeactivatedCommand; }
        }
        #endregion
    }
}
