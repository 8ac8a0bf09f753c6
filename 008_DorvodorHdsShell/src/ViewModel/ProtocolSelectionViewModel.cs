using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Dorvodor.Hds.Shell.Services;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The view model of the ProtocolSelection view.
    /// </summary>
    public class ProtocolSelectionViewModel: ViewModelBase
    {
        /// <summary>
        /// List of the protocol names picked before, kept apart from the current SelectedProtocol.
        /// </summary>
        public List<string> PreviousSelectedProtocol { get; set; }

        /// <summary>
        /// Gets the Multiple protocols
        /// </summary>
        public ObservableCollection<DtcSelectorModel> Protocols { get; private set; }
       
        /// <summary>
        /// Text shown when no protocol data is available.
        /// </summary>
        public string NoDataText { get; set; }
     
        /// <summary>
        /// Gets / Sets  the selected protocol from the Multiple protocols
        /// </summary>
        public DtcSelectorModel SelectedProtocol { get; set; }

        #region Private Fields
        /// <summary>
        /// Fixed name used to tell the OEM protocol entry apart from the others.
        /// </summary>
        private const string Oem = "OEM";

        private readonly IRepairConnectService repairConnectService;

        private readonly IFaultService faultService;

        private ICommand viewActivatedCommand;
        private ICommand viewDeactivatedCommand;
        private ICommand closingWindowCommand;
        private ICommand cancelCommand;
        private ICommand okCommand;

        /// <summary>
        /// Three-state close flag: null leaves the window open, true or false closes it with that
        /// result.
        /// </summary>
        private bool? isCloseWindow;
        private string noDataText;
        private ObservableCollection<DtcSelectorModel> protocols;
        private DtcSelectorModel selectedProtocol;
        /// <summary>
        /// Backing fields below are not read by the auto-properties above, which keep their own
        /// storage.
        /// </summary>
        private List<string> previousSelectedProtocol;
        private string protocolName;
        private string protocolDescription;
        #endregion

        #region Command Properties

        /// <summary>
        /// Gets the ViewActivatedCommand
        /// </summary>
        public ICommand ViewActivatedCommand { get; }

        /// <summary>
        /// Gets the ViewDeactivatedCommand
        /// </summary>
        public ICommand ViewDeactivatedCommand { get; }

        /// <summary>
        /// Gets the CancelCommand
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets the OkCommand
        /// </summary>
        public ICommand OkCommand { get; }

        /// <summary>
        /// Gets the ClosingWindowCommand
        /// </summary>
        public ICommand ClosingWindowCommand { get; }
        #endregion

        public ProtocolSelectionViewModel()
        {
            repairConnectService = ServiceLocator.GetService<IRepairConnectService>();
            faultService = ServiceLocator.GetService<IFaultService>();
            PreviousSelectedProtocol = new List<string>();
            Protocols = new ObservableCollection<DtcSelectorModel>();
            ViewActivatedCommand = new RelayCommand(LoadProtocols);
            ViewDeactivatedCommand = new RelayCommand(() => Protocols.Clear());
            OkCommand = new RelayCommand(Ok, () => SelectedProtocol != null);
            CancelCommand = new RelayCommand(() => CloseWindow(false));
            ClosingWindowCommand = new RelayCommand(() => IsCloseWindow = IsCloseWindow ?? false);
        }

        /// <summary>
        /// Lists the repair service's fault-code protocols for the identified vehicle and selects the one picked before,
        /// if it is among them.
        /// </summary>
        public void LoadProtocols()
        {
            Protocols.Clear();
            var vehicle = repairConnectService.IdentifiedM1VehicleDetails;
            if (vehicle != null)
                foreach (var protocol in repairConnectService.GetDtcSelectorProtocols(vehicle.M1VehicleId))
                    Protocols.Add(protocol);
            SelectedProtocol = Protocols.FirstOrDefault(p => PreviousSelectedProtocol.Contains(p.Name));
            NoDataText = Protocols.Count == 0 ? Strings.VehicleProtocolSelectionNoProtocolText : string.Empty;
            RaisePropertyChanged(nameof(SelectedProtocol));
            RaisePropertyChanged(nameof(NoDataText));
        }

        /// <summary>
        /// Keeps the chosen protocol for the next time and closes with a positive result.
        /// </summary>
        public void Ok()
        {
            PreviousSelectedProtocol.Remove(SelectedProtocol.Name);
            PreviousSelectedProtocol.Insert(0, SelectedProtocol.Name);
            CloseWindow(true);
        }

        private void CloseWindow(bool result)
        {
            IsCloseWindow = result;
            RaisePropertyChanged(nameof(IsCloseWindow));
        }

        #region Data Bindable Properties
        /// <summary>
        /// Gets or sets the IsCloseWindow
        /// </summary>
        public bool? IsCloseWindow { get; set; }
        #endregion
    }  
}
