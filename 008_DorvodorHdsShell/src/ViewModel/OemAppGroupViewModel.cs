/*
 * Lists one OEM group's applications, split by sub-group, and flags the dialog as done once the
 * group reports an application was run. The caller must set OemGroupModel before the view
 * activates. Activation builds the grouped list and hooks the group's ExecuteApplication event,
 * and deactivation unhooks it. A connectivity message keeps a connected flag current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class OemAppGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// Write-only from outside, so it is meant to be set by an object initializer
        /// (OemAppsViewModel does this). ViewActivated and ViewDeactivated dereference it, so null
        /// here throws.
        /// </summary>
        public OemGroupModel OemGroupModel { private get; set; }
        public List<IGrouping<string, OemApplicationModel>> OemGroupedApplicationModel { get; set; }

        public bool? DialogResult { get; set; }

        public RelayCommand ViewActivatedCommand { get; }
        public RelayCommand ViewDeactivatedCommand { get; }

        private readonly IXvdsClient _xvdsClient;
        private readonly IConnectionService _connectionService;
        private readonly ILaunchAppOnDisconnectService _launchApplicationService;
        private readonly IOemApplicationService _oemApplicationService;
        private bool? _connectedToVehicle;

        public OemAppGroupViewModel()
        {
            // In the designer no services are resolved, so every service field stays null.
            if (!IsInDesignMode)
            {
                _xvdsClient = App.SimpleIoc.GetInstance<IXvdsClient>();
                _connectionService = App.SimpleIoc.GetInstance<IConnectionService>();
                _launchApplicationService = App.SimpleIoc.GetInstance<ILaunchAppOnDisconnectService>();
                _oemApplicationService = App.SimpleIoc.GetInstance<IOemApplicationService>();
            }

            ViewActivatedCommand = new RelayCommand(ViewActivated);
            ViewDeactivatedCommand = new RelayCommand(ViewDeactivated);

            // Registered with the ChangeConnectivity token, so only messages sent with that token
            // update _connectedToVehicle.
            MessengerInstance.Register<EventArgs<bool>>(this, NotificationMessageTokenStrings.ChangeConnectivity, OnChangeConnectivityStatus);
        }

        /// <summary>
        /// Lists the group's applications by sub-group and closes when one is chosen; the OEM applications screen runs it.
        /// </summary>
        private void ViewActivated()
        {
            // The connection state is read only while no connectivity message has set the flag
            // yet. A value already received from the messenger is kept.
            if (_connectedToVehicle == null)
            {
                _connectedToVehicle = _connectionService.ConnectVehicleState == ConnectVehicleState.Success;
            }
            // A null SubGroup becomes the empty key, so all ungrouped applications share one
            // group. For example, sub-groups "A", null, "A" give group "A" with two items and
            // group "" with one, in order of first appearance.
            OemGroupedApplicationModel = OemGroupModel.OemApplicationList.GroupBy(a => a.SubGroup ?? string.Empty).ToList();
            RaisePropertyChanged(nameof(OemGroupedApplicationModel));
            OemGroupModel.ExecuteApplication += OnExecuteApplication;
        }

        private void ViewDeactivated()
        {
            // Pairs with the subscription made in ViewActivated, so the group stops calling back
            // into this closed dialog.
            OemGroupModel.ExecuteApplication -= OnExecuteApplication;
        }

        private void OnExecuteApplication(object sender, OemApplicationModel application)
        {
            // The event's sender and application are not read here. Any execution from the group
            // sets the result to true and raises the change for binding.
            DialogResult = true;
            RaisePropertyChanged(nameof(DialogResult));
        }

        private void OnChangeConnectivityStatus(EventArgs<bool> e)
        {
            _connectedToVehicle = e.Value;
        }
    }
}
