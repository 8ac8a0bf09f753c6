using System.Collections.ObjectModel;
using System.ComponentModel;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Windows.Data;
using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.ViewModel.Playback
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/2010/01/ioc-container-servicelocator-what-why-how/
    /// </para>
    /// </summary>
    public class PlaybackFaultsViewModel : ViewModelBase
    {
        private readonly IPlaybackService playbackService;

        private readonly ObservableCollection<ModuleModel> modules;

        /// <summary>
        /// Gets all INVDS Faults.
        /// </summary>
        public ObservableCollection<ModuleModel> Modules
        {
            get
            {
                return modules;
            }
        }

        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is activated.
        /// </summary>
        public RelayCommand ViewActivatedCommand
        {
            get
            {
                return viewActivatedCommand ?? (viewActivatedCommand = new RelayCommand(ViewActivated));
            }
        }

        /// <summary>
        /// Handles the ViewActivatedCommand on our view model.
        /// </summary>
        private void ViewActivated()
        {
            UpdateModuleList();

            // Subscribing after the first refresh means the list is already counted before any new
            // fault arrives. ViewDeactivated removes the same handler, so each activation must be
            // paired with a deactivation or the handler runs more than once per fault.
            playbackService.FaultReceived += OnFaultReceived;
        }

        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is deactivated.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return viewDeactivatedCommand ?? (viewDeactivatedCommand = new RelayCommand(ViewDeactivated));
            }
        }

        /// <summary>
        /// Handles the ViewDeactivatedCommand on our view model.
        /// </summary>
        private void ViewDeactivated()
        {
            // Detaches the handler added on activation so a hidden view stops recounting faults.
            playbackService.FaultReceived -= OnFaultReceived;
        }

        /// <summary>
        /// Function for the playbackService.FaultReceived event to update the current fault codes
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">FaultsReceivedEventArgs</param>
        private void OnFaultReceived(object sender, SnapshotFaultReceivedEventArgs args)
        {
            UpdateModuleList();
        }

        /// <summary>
        /// Gets and sorts the module list based on number of fault codes
        /// </summary>
        private void UpdateModuleList()
        {
            // A null list from the service is allowed: all counts are still reset to zero and
            // nothing is added.
            List<SnapshotFault> faults = playbackService.GetSnapshotFaults();
            if (faults != null && Modules.Count == 0)
            {
                foreach (SnapshotModule snapshotModule in playbackService.Modules)
                {
                    Modules.Add(new ModuleModel(snapshotModule));
                }
            }

            LoopThroughFaultsAndUpdateModuleList(faults);

            // Sort the modules by the number of current faults
            SortDescription sd = new SortDescription("NumberOfCurrentFaults", ListSortDirection.Descending);
            ICollectionView dataView = CollectionViewSource.GetDefaultView(Modules);
            if (dataView != null && dataView.CanSort)
            {
                // Clearing first keeps repeated refreshes from stacking duplicate sort
                // descriptions.
                dataView.SortDescriptions.Clear();
                dataView.SortDescriptions.Add(sd);
            }
        }

        /// <summary>
        /// Loops through each fault and updates count for that in the module list
        /// </summary>
        /// <param name="faults">List of SnapshotFaults</param>
        private void LoopThroughFaultsAndUpdateModuleList(List<SnapshotFault> faults)
        {
            // Counts are rebuilt from scratch on each refresh, so every module is zeroed before
            // the faults are tallied again.
            foreach (ModuleModel module in Modules)
            {
                module.NumberOfCurrentFaults = 0;
                module.NumberOfInactiveFaults = 0;
                module.NumberOfLoggedFaults = 0;
            }

            // Each fault is counted against the row of its own module; the placeholder rows inserted
            // below hold none. A fault whose module has no row is counted against the first module.
            if (faults != null)
            {
                foreach (SnapshotFault fault in faults)
                {
                    ModuleModel module = Modules.FirstOrDefault(m => m.SnapshotModule == fault.Module) ?? Modules[0];

                    // Any status other than Active, Inactive or Logged is not counted at all.
                    switch (fault.FaultStatus)
                    {
                        case FaultStatus.Active:
                            module.NumberOfCurrentFaults++;
                            break;
                        case FaultStatus.Inactive:
                            module.NumberOfInactiveFaults++;
                            break;
                        case FaultStatus.Logged:
                            module.NumberOfLoggedFaults++;
                            break;
                    }
                }
            }

            // Handling to properly sort our Modules.  In the case that there are less then 3 modules we want to fill in the internal only
            // modules.  This is done to make sure that the load shedding module is at the top and the boost control is at the bottom always
            int moduleCount = Modules.Count;
            // With two modules, the inserts at index 1 run in reverse order, so the result is
            // [first, LoadShedding, CylinderBalance, second]. With three modules only LoadShedding
            // is added. The next refresh then sees four or more modules and adds nothing further.
            if (moduleCount == 2)
            {
                Modules.Insert(1, new ModuleModel() { NumberOfCurrentFaults = 0, TranslationString = "Module_CylinderBalance" });
                Modules.Insert(1, new ModuleModel() { NumberOfCurrentFaults = 0, TranslationString = "Module_LoadShedding" });
            }
            else if (moduleCount == 3)
            {
                Modules.Insert(1, new ModuleModel() { NumberOfCurrentFaults = 0, TranslationString = "Module_LoadShedding" });
            }
        }

        public PlaybackFaultsViewModel()
        {
            playbackService = ServiceLocator.Current.GetInstance<IPlaybackService>();
            modules = new ObservableCollection<ModuleModel>();
            playbackService.PlaybackStarted += (s, e) => Modules.Clear(); // the next refresh fills the playing recording's modules
        }
    }
}
