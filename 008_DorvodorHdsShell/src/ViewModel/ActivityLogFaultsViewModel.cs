/*
 * Holds the component list for the activity log's faults view; replacing Modules raises no change
 * notification.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class ActivityLogFaultsViewModel : ViewModelBase
    {
        private List<ComponentModel> _modules;
        public List<ComponentModel> Modules
        {
            get { return _modules; }
            set
            {
                _modules = value;
            }
        }
    }
}
