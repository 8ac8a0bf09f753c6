using System.Collections.ObjectModel;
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
        /// <summary>
        /// Both collections are created once here and never replaced, so bindings to them stay
        /// valid; contents change in place.
        /// </summary>
        public ObservableCollection<OemGroupModel> AllOemGroups { get; }
        public ObservableCollection<OemGroupModel> VehicleOemGroups { get; }
        public bool ConnectedToVehicle { get; private set; }

        private readonly IOemApplicationService _oemApplicationService;
        private readonly IConnectionService _connectionService;
        private readonly IXvdsClient _xvdsClient;
        private readonly ILaunchAppOnDisconnectService _launchApplicationService;

        public OemAppsViewModel()
        {
            // In the designer no services are resolved and all four stay null.
            if (!IsInDesignMode)
            {
                _oemApplicationService = App.SimpleIoc.GetInstance<IOemApplicationService>();
                _connectionService = App.SimpleIoc.GetInstance<IConnectionService>();
                _xvdsClient = App.SimpleIoc.GetInstance<IXvdsClient>();
                _launchApplicationService = App.SimpleIoc.GetInstance<ILaunchAppOnDisconnectService>();
            }

            // Created outside the design-mode check so bindings have a collection even in the
            // designer.
            AllOemGroups = new ObservableCollection<OemGroupModel>();
            VehicleOemGroups = new ObservableCollection<OemGroupModel>();

            ViewActivatedCommand = new RelayCommand(ViewActivated);
            ViewDeactivatedCommand = new RelayCommand(ViewDeactivated);
        }
    }
}
