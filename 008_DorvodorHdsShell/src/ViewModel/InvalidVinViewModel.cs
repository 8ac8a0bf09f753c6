/*
 * View model of a dialog for a VIN and unit number. It holds the values entered, their check
 * status and descriptions, the VINs matching a search, and flags for cancelling, proceeding or
 * accepting an invalid VIN. Picking a VIN from the search result writes it to the current vehicle
 * and closes the window at once. The window's load, close and closing events reach the view model
 * through commands that are created on first read.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Vehicle;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class InvalidVinViewModel : ViewModelBase
    {
        private readonly IUnitNumberService _unitNumberService;
        private readonly IActivityLogService _activityLogService;

        private ICommand _cancelCommand;
        private ICommand _doneCommand;
        private ICommand _loadWindowCommand;

        private ICommand _closeWindowCommand;
        private ICommand _closingWindowCommand;

        private bool? _isCloseWindow = null;

        /// <summary>
        /// Backing status fields. The public UnitNumberStatus property has its own automatic
        /// storage and does not read _unitNumberStatus.
        /// </summary>
        private UnitNumberStatus _unitNumberStatus;
        private VinCheckStatus _vinStatus;

        // Allows us to make certain checks based on what user is scanning for.
        private string _scanningUnitNumber;
        private string _scanningVin;

        // Allows us to make certain checks based on what we already have in activity log
        private string _activityLogUnitNumber;
        private string _activityLogVin;

        // List to hold sent/rxd characters from MultiCheck
        private List<string> _characterList;

        // Allows us to update user if search string is invalid
        private string _searchedUnitNumber;
        private string _searchedVin;
        /// <summary>
        /// Read through AllowCancel, AllowInvalidVin and AllowProceed, which have no setters.
        /// </summary>
        private bool _allowCancel;
        private bool _allowInvalidVin;
        private bool _allowProceed;

        /// <summary>
        /// Separate from the MatchingVins property, which has its own automatic storage.
        /// </summary>
        private ObservableCollection<string> _matchingVins;
        private bool _showMatchingVins;

        public bool AllowCancel
        {
            get
            {
                return this._allowCancel;
            }
        }

        public bool AllowInvalidVin
        {
            get
            {
                return this._allowInvalidVin;
            }
        }

        public bool AllowProceed
        {
            get
            {
                return this._allowProceed;
            }
        }

        public string UnitNumber { get; set; }

        public UnitNumberStatus UnitNumberStatus { get; set; }

        public bool UnitNumberIsValid { get; set; }

        /// <summary>
        /// True only for the Valid status; UnitNumberIsValid is a separate flag set on its own.
        /// </summary>
        public bool UnitNumberSupported
        {
            get
            {
                return this.UnitNumberStatus == UnitNumberStatus.Valid;
            }
        }

        public string UnitNumberStatusDescription { get; private set; }

        public string Vin { get; set; }

        public ObservableCollection<string> MatchingVins { get; private set; }

        public bool ShowMatchingVins
        {
            get
            {
                return _showMatchingVins;
            }
        }

        public bool VinIsValid { get; set; }

        public VinCheckStatus VinStatus { get; private set; }

        public string VinStatusDescription { get; private set; }

        public bool? IsCloseWindow
        {
            get { return _isCloseWindow; }
            set
            {
                _isCloseWindow = value;
            }
        }

        private string _selectedSearchedVin;

        public string SelectedSearchedVin
        {
            get
            {
                return _selectedSearchedVin;
            }
            set
            {
                _selectedSearchedVin = value;
                // Selecting a VIN writes it straight to the current vehicle and closes the window,
                // with no further check.
                CurrentVehicle.Vin = _selectedSearchedVin;
                CloseWindowCommandExecute();
            }
        }

        // this property is set to true when the user has typed in a few characters,
        // so we can show the user the matching VINs in a dropdown
        public bool IsVinDropDownOpen { get; set; }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return _doneCommand;
            }
        }

        public ICommand LoadWindowCommand
        {
            get
            {
                // Built on first read and reused; the command can always execute.
                if (_loadWindowCommand == null)
                    _loadWindowCommand = new RelayCommand(this.LoadWindowCommandExecute, () => true);

                return _loadWindowCommand;
            }
        }

        public ICommand CloseWindowCommand
        {
            get
            {
                if (_closeWindowCommand == null)
                    _closeWindowCommand = new RelayCommand(this.CloseWindowCommandExecute, () => true);

                return _closeWindowCommand;
            }
        }

        public ICommand ClosingWindowCommand
        {
            get
            {
                if (_closingWindowCommand == null)
                    _closingWindowCommand = new RelayCommand<CancelEventArgs>(this.ClosingWindowCommandExecute, (e) => true);

                return _closingWindowCommand;
            }
        }
    }
}
