using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.View;
using Dorvodor.HdsCore;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The separate instances off the commands.
        /// </summary>
        private readonly CommandViewModel _accessLevelCommand;
        private readonly CommandViewModel _addDemoVehicleCommand;
        private readonly CommandViewModel _deleteDemoVehiclesCommand;
        private readonly CommandViewModel _datapointSelectionCommand;
        private readonly CommandViewModel _networkInformationCommand;
        private readonly CommandViewModel _preferencesCommand;
        
        private readonly ObservableCollection<CommandViewModel> _commands;

        /// <summary>
        /// Current view.
        /// </summary>
        private ViewModelBase _currentViewModel;

        public ObservableCollection<CommandViewModel> Commands => _commands;

        /// <summary>
        /// Current active view that gets changed with the commands.
        /// </summary>
        public ViewModelBase CurrentViewModel
        {
            get => _currentViewModel;
            set => _currentViewModel = value;
        }

        public CommandViewModel SelectedViewModel { get; set; }

        public RelayCommand ViewActivatedCommand { get; }

        public SettingsViewModel()
        {
            _accessLevelCommand = new CommandViewModel("Registration", new RegistrationV1 { DataContext = this });
            _addDemoVehicleCommand = new CommandViewModel("Add Demo Vehicle", new FleetManagementAddDemoVehicle { DataContext = this });
            _deleteDemoVehiclesCommand = new CommandViewModel("Delete Demo Vehicles", new FleetManagementDeleteDemoVehicles { DataContext = this });
            _datapointSelectionCommand = new CommandViewModel("Data Point Selection", new DatapointSelection { DataContext = this });
            _networkInformationCommand = new CommandViewModel("Network Information", new NetworkInformation { DataContext = this });
            _preferencesCommand = new CommandViewModel("Preferences", new GenericSettingsControl { DataContext = HdsCore.ServiceLocator.SimpleIoc.GetInstance<IPreferencesService>().GetPreferencesViewModel() });
#if DEBUG
            _deleteDemoVehiclesCommand.IsEnabled = AccessLevelServices.CheckOemAccessOverride(OemNameConstants.Demo);
#endif
            _commands = new ObservableCollection<CommandViewModel>
            {
                _accessLevelCommand,
                _addDemoVehicleCommand,
                _deleteDemoVehiclesCommand,
                _datapointSelectionCommand,
                _networkInformationCommand,
                _preferencesCommand
            };

            CurrentViewModel = _deleteDemoVehiclesCommand.ViewModelBase;
        }
    }
}
