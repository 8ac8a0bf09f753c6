/*
 * Shows the OEM application groups that have installed applications, and separately those whose
 * applications apply to the connected vehicle. Each activation rebuilds both lists from the
 * application service and subscribes to every listed group's events; deactivation unsubscribes and
 * clears. A group's ExecuteApplication event goes to Launch, and its ShowApplications event opens
 * an OemAppGroupView dialog for that group. Launch either hands the application to the disconnect
 * service and starts a disconnect, or starts the process at once and reports a failure when no
 * process comes back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.View;
using System.Windows;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Controls;
using Dorvodor.Hds.Common;
using Dorvodor.IQ.Platform;
using Application = System.Windows.Application;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class OemAppsViewModel : ViewModelBase
    {
        public RelayCommand ViewActivatedCommand { get; }
        public RelayCommand ViewDeactivatedCommand { get; }
        public ObservableCollection<OemGroupModel> AllOemGroups { get; }
        public ObservableCollection<OemGroupModel> VehicleOemGroups { get; }
        public bool ConnectedToVehicle { get; private set; }

        private readonly IOemApplicationService _oemApplicationService;
        private readonly IConnectionService _connectionService;
        private readonly IXvdsClient _xvdsClient;
        private readonly ILaunchAppOnDisconnectService _launchApplicationService;

        public OemAppsViewModel()
        {
            // Outside design mode only; in the designer the service fields stay null.
            if (!IsInDesignMode)
            {
                _oemApplicationService = App.SimpleIoc.GetInstance<IOemApplicationService>();
                _connectionService = App.SimpleIoc.GetInstance<IConnectionService>();
                _xvdsClient = App.SimpleIoc.GetInstance<IXvdsClient>();
                _launchApplicationService = App.SimpleIoc.GetInstance<ILaunchAppOnDisconnectService>();
            }

            AllOemGroups = new ObservableCollection<OemGroupModel>();
            VehicleOemGroups = new ObservableCollection<OemGroupModel>();

            ViewActivatedCommand = new RelayCommand(ViewActivated);
            ViewDeactivatedCommand = new RelayCommand(ViewDeactivated);
            // Opens a separate dialog with a fresh RalvomexOemAppsViewModel on each use.
            ShowRalvomexAppsCommand = new RelayCommand(() => DialogService.Show(new RalvomexOemAppsViewModel(), nameof(View.RalvomexOemAppsView)));
        }

        public RelayCommand ShowRalvomexAppsCommand { get; }

        /// <summary>
        /// Lists every group with an installed application, and apart those that serve the connected vehicle.
        /// </summary>
        private void ViewActivated()
        {
            // Only a Success state counts as connected. Other states neither refresh the service
            // nor fill VehicleOemGroups.
            ConnectedToVehicle = _connectionService.ConnectVehicleState == ConnectVehicleState.Success;
            if (ConnectedToVehicle)
            {
                _oemApplicationService.Refresh();
            }
            // Unhooks and clears the groups from any earlier activation first. Without it, a
            // second activation would subscribe the handlers twice and add each group again.
            ViewDeactivated();
            foreach (var group in _oemApplicationService.OemGroups.Where(g => g.IsNonEmpty))
            {
                group.ExecuteApplication += OnExecuteApplication;
                group.ShowApplications += OnShowApplications;
                AllOemGroups.Add(group);
                // A group goes into the vehicle list when at least one of its applications applies
                // to the connected vehicle. It is always in AllOemGroups as well.
                if (ConnectedToVehicle && group.OemApplicationList.Any(a => a.AppliesToConnectedVehicle))
                {
                    VehicleOemGroups.Add(group);
                }
            }
            // Raised by hand because the setter raises no change notification.
            RaisePropertyChanged(nameof(ConnectedToVehicle));
        }

        private void ViewDeactivated()
        {
            foreach (var group in AllOemGroups)
            {
                // Handlers are removed from exactly the groups that ViewActivated added, since
                // AllOemGroups holds that set.
                group.ExecuteApplication -= OnExecuteApplication;
                group.ShowApplications -= OnShowApplications;
            }
            AllOemGroups.Clear();
            VehicleOemGroups.Clear();
        }

        private void OnExecuteApplication(object sender, OemApplicationModel application)
        {
            Launch(application, _connectionService, _launchApplicationService);
        }

        private void OnShowApplications(object sender, EventArgs e)
        {
            // The sender is the group that raised ShowApplications. The new dialog gets it through
            // the write-only OemGroupModel property.
            DialogService.Show(new OemAppGroupViewModel { OemGroupModel = (OemGroupModel)sender }, nameof(OemAppGroupView));
        }

        /// <summary>
        /// An application that needs the vehicle adapter waits for the disconnect; any other starts now.
        /// </summary>
        internal static void Launch(OemApplicationModel application, IConnectionService connectionService, ILaunchAppOnDisconnectService launchApplicationService)
        {
            // Deferral needs both conditions. For example, DisconnectOnLaunch true with state
            // Success stores the application and begins a disconnect, while the same application
            // with state None launches immediately.
            if (application.DisconnectOnLaunch && connectionService.ConnectVehicleState != ConnectVehicleState.None)
            {
                launchApplicationService.Application = application;
                connectionService.BeginDisconnect();
                return;
            }
            System.Diagnostics.Process process = null;
            try
            {
                // A Win32Exception from the start is swallowed and leaves process null, so it ends
                // in the same failure message as a null return.
                process = application.Launch();
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            if (process == null)
            {
                // The application's name is passed with the failure text to a Caution modal.
                MessageService.ShowWhiteQueryModalWindow(Strings.OemApplicationFailureMessage, application.Name, nameof(View.Dialogs.Caution), null);
            }
        }
    }
}
