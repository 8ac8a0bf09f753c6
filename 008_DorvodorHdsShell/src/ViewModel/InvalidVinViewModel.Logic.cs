using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Vehicle;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The dialog's behaviour: checks the VIN and unit number, offers VINs from the activity log
    /// that start with what was typed, and keeps the unit number of the accepted VIN.
    /// </summary>
    public partial class InvalidVinViewModel
    {
        public InvalidVinViewModel(string vin, string unitNumber, bool allowCancel, bool allowInvalidVin)
        {
            _unitNumberService = ServiceLocator.GetService<IUnitNumberService>();
            _activityLogService = ServiceLocator.GetService<IActivityLogService>();
            _scanningVin = vin;
            _scanningUnitNumber = unitNumber;
            _allowCancel = allowCancel;
            _allowInvalidVin = allowInvalidVin;
            _cancelCommand = new RelayCommand(() => { if (_allowCancel) { IsCloseWindow = false; RaisePropertyChanged(nameof(IsCloseWindow)); } });
            _doneCommand = new RelayCommand(CloseWindowCommandExecute);
        }

        // The picked VIN is this dialog's VIN.
        private InvalidVinViewModel CurrentVehicle => this;

        private void LoadWindowCommandExecute()
        {
            _activityLogVin = _activityLogService.VehicleHistoryModels?.Select(h => h.Vin).FirstOrDefault(v => v == _scanningVin);
            _activityLogUnitNumber = _activityLogVin == null ? null : _unitNumberService.GetUnitNumber(_activityLogVin);
            Vin = _scanningVin;
            UnitNumber = string.IsNullOrEmpty(_scanningUnitNumber) ? _activityLogUnitNumber : _scanningUnitNumber;
            Validate();
        }

        /// <summary>
        /// Checks both entries; proceeding needs a valid unit number and a valid VIN unless an invalid VIN is allowed.
        /// </summary>
        public void Validate()
        {
            _searchedVin = Vin?.Trim().ToUpper() ?? string.Empty;
            _searchedUnitNumber = UnitNumber;
            VinStatus = Dorvodor.Vehicle.Vin.CheckIsValid(_searchedVin);
            VinIsValid = VinStatus == VinCheckStatus.Valid;
            VinStatusDescription = Strings.ResourceManager.GetString("VinStatus" + VinStatus) ?? Strings.VinIsInvalid;
            UnitNumberStatus = _unitNumberService.GetStatus(_searchedUnitNumber);
            UnitNumberIsValid = UnitNumberStatus == UnitNumberStatus.Valid;
            UnitNumberStatusDescription = Strings.ResourceManager.GetString("UnitNumberStatus" + UnitNumberStatus) ?? Strings.ValidUnitNumberRequired;
            _allowProceed = UnitNumberIsValid && (VinIsValid || _allowInvalidVin);
            MatchingVins = new ObservableCollection<string>(VinIsValid || _searchedVin.Length < 3 ? Enumerable.Empty<string>()
                : (_activityLogService.VehicleHistoryModels ?? Enumerable.Empty<VehicleHistoryModel>().ToList()).Select(h => h.Vin).Where(v => v != null && v.StartsWith(_searchedVin)).Distinct());
            _showMatchingVins = MatchingVins.Count > 0;
            IsVinDropDownOpen = _showMatchingVins;
            RaisePropertyChanged(string.Empty);
        }

        private void CloseWindowCommandExecute()
        {
            Validate();
            if (!_allowProceed)
                return;
            Vin = _searchedVin;
            _unitNumberService.SetUnitNumber(Vin, UnitNumber);
            IsCloseWindow = true;
            RaisePropertyChanged(nameof(IsCloseWindow));
        }

        private void ClosingWindowCommandExecute(CancelEventArgs e)
        {
            // Closing by the window frame counts as cancel, which only some callers allow.
            if (IsCloseWindow == null && !_allowCancel)
                e.Cancel = true;
        }
    }
}
