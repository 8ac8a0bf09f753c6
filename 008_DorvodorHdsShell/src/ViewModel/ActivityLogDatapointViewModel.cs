/*
 * View model for the activity log's datapoint view, exposing a module list, a view-activated
 * command and a header text.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class ActivityLogDatapointViewModel : ViewModelBase
    {
        private readonly ISettingsService _settingsService;

        #region Commands
        private RelayCommand _viewActivatedCommand;
        #endregion

        #region Getters/Setters
        public RelayCommand ViewActivatedCommand
        {
            get { return _viewActivatedCommand; }
        }
        private ObservableCollection<ModuleModel> _modules;
        public ObservableCollection<ModuleModel> Modules
        {
            get { return _modules; }
        }
        private string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                // Each header change goes to debug output, which appears only in builds where
                // DEBUG is defined; no change notification is raised, so a binding sees the new
                // header only when it reads the property again.
                Debug.WriteLine("\t\t" + this.GetType().Name + ".cs Message=Update HeaderText: " + _headerText);
            }
        }
        #endregion
    }
}
