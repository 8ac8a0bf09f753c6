using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Renrizo.Sdk.DataServices;
using Dorvodor.Hds.Shell.Entities;
using Validator = Dorvodor.Vehicle.Vin;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The lookup's work: decoding the VIN, the qualifier cascade, the DTC selector cascade and the submit.
    /// </summary>
    public partial class VehicleLookupViewModel
    {
        /// <summary>
        /// The shell's user settings read by typed key.
        /// </summary>
        private static class Settings
        {
            public static T GetValue<T>(SettingKey<T> key) => (T)global::Dorvodor.Hds.Shell.Properties.Settings.Default[key.Name];
        }

        private IEnumerable<ObservableCollection<QualifierModel>> QualifierLists => new[] { Years, Makes, Models, Engines, Brakes, Transmissions };

        private IEnumerable<ObservableCollection<DtcSelectorModel>> DtcSelectorLists => new[] { Protocols, MidCodes, MessageTypes, PidCodes, SidCodes, J1587FmiCodes, SourceAddressCodes, SpnCodes, J1939FmiCodes, SystemIdCodes, TroubleCodes, Obd2SystemTypes, OemCodes, OemSystemTypes };

        private void ExecuteDecodeVinCommand()
        {
            DecodeVin(Vin);
        }

        /// <summary>
        /// A VIN with one configuration identifies the vehicle; with several, year, make and model are
        /// taken from it and the engines are offered; with none the VIN counts as invalid.
        /// </summary>
        private void DecodeVin(string vin)
        {
            var comms = _svcConnection.Communications;
            _svcScanVehicle.DecodingVin = ShowBusyIndicator = true;
            StatusText = DecodeOrLoadingVehicleProtocolStatusMessage;

            comms.Vin = vin.Trim().ToUpper();
            var configurations = Validator.IsValidVIN(comms.Vin, FleetManagementAccessControl.ForceValidVin) ? _svcRepairConnect.DecodeVin(comms.Vin) : new VehicleConfiguration[0];
            comms.ActiveVinDecodeResult = new VinDecodeResult(comms.Vin, configurations);
            comms.HasInvalidVIN = configurations.Length == 0;
            if (configurations.Length > 0)
            {
                var first = configurations[0];
                selectedYear = new QualifierModel(first.Year.ToString(), null);
                selectedMake = new QualifierModel(first.Make, null);
                selectedModel = new QualifierModel(first.Model, null);
                Fill(Engines, configurations.Select(c => new QualifierModel(c.EngineName, c.M1VehicleId)).ToList());
                selectedEngine = configurations.Length == 1 ? Engines[0] : null;
                if (selectedEngine != null)
                    SubmitWithSelectedQualifier();
            }

            _svcScanVehicle.DecodingVin = ShowBusyIndicator = false;
            UpdateStatusText();
            Refresh();
        }

        private void CommunicateWithVehicle(bool hardReset)
        {
            var comms = _svcConnection.Communications;
            if (!string.IsNullOrWhiteSpace(comms.Vin) && (hardReset || comms.ActiveVinDecodeResult?.Vin != comms.Vin))
                DecodeVin(comms.Vin);
        }

        private void SetupQualifierLists()
        {
            foreach (var list in QualifierLists)
                list.Clear();
            Fill(Years, _svcRepairConnect.GetYears());
        }

        private void LoadMakes()
        {
            Fill(Makes, selectedYear == null ? null : _svcRepairConnect.GetMakes(selectedYear.M1VehicleId));
            SelectedMake = null;
        }

        private void LoadModels()
        {
            Fill(Models, selectedMake == null ? null : _svcRepairConnect.GetModels(selectedMake.M1VehicleId));
            SelectedModel = null;
        }

        private void LoadEngines()
        {
            Fill(Engines, selectedModel == null ? null : _svcRepairConnect.GetEngines(selectedModel.M1VehicleId));
            SelectedEngine = null;
        }

        private void LoadBrakes()
        {
            Fill(Brakes, selectedEngine == null ? null : _svcRepairConnect.GetBrakes(selectedEngine.M1VehicleId));
            SelectedBrakes = null;
        }

        private void LoadTransmissions()
        {
            Fill(Transmissions, selectedEngine == null ? null : _svcRepairConnect.GetTransmissions(selectedEngine.M1VehicleId));
            SelectedTransmission = null;
        }

        /// <summary>
        /// The protocols offered are those the repair service has for the identified vehicle.
        /// </summary>
        private void SetupDtcSelectorLists()
        {
            foreach (var list in DtcSelectorLists)
                list.Clear();
            var vehicleId = _svcRepairConnect.IdentifiedM1VehicleDetails?.M1VehicleId;
            _svcScanVehicle.LoadingVehicleProtocols = true;
            Fill(Protocols, vehicleId == null ? null : _svcRepairConnect.GetDtcSelectorProtocols(vehicleId));
            _svcScanVehicle.LoadingVehicleProtocols = false;
        }

        /// <summary>
        /// J1587 (J1708) goes on to its message types; J1939, OBD-II and OEM list their codes at once.
        /// </summary>
        private void LoadMidCodes()
        {
            var protocol = selectedProtocol?.DisplayableValue;
            J1587Selected = protocol == RepairConnectProtocols.J1708.ToString();
            J1939Selected = protocol == RepairConnectProtocols.J1939.ToString();
            Obd2Selected = protocol == RepairConnectProtocols.OBD2.ToString();
            OemSelected = protocol == RepairConnectProtocols.OEM.ToString();
            foreach (var list in DtcSelectorLists.Skip(1))
                list.Clear();
            if (selectedProtocol == null)
                return;
            var details = _svcRepairConnect.GetDtcSelectorProtocolDetails(selectedProtocol.NavigationUri);
            Fill(J1587Selected ? MessageTypes : J1939Selected ? SpnCodes : Obd2Selected ? TroubleCodes : OemCodes, details);
            RaisePropertyChanged(string.Empty);
        }

        private void LoadMessageTypes()
        {
            if (selectedMidCode != null)
                Fill(MessageTypes, _svcRepairConnect.GetDtcSelectorProtocolDetails(selectedMidCode.NavigationUri));
        }

        private void LoadCodes()
        {
            PidCodes.Clear();
            SidCodes.Clear();
            if (selectedMessageType != null)
                Fill(Renrizo.Sdk.DataServices.RepairConnect.Helpers.DtcSelectorHelper.IsPid(selectedMessageType.Name) ? PidCodes : SidCodes,
                    _svcRepairConnect.GetDtcSelectorProtocolDetails(selectedMessageType.NavigationUri));
        }

        private void InvalidateSelections()
        {
            SelectedPidCode = SelectedSidCode = SelectedSourceAddressCode = SelectedSpnCode = SelectedJ1587FmiCode = SelectedJ1939FmiCode = null;
            SelectedSystemIdCode = SelectedTroubleCode = SelectedObd2SystemType = SelectedOemCode = SelectedOemSystemType = null;
            RaisePropertyChanged(nameof(PidSelected));
            RaisePropertyChanged(nameof(SidSelected));
        }

        /// <summary>
        /// The picked fault code becomes the repair service's fault; else the picked year, make, model and
        /// engine (with brakes and transmission) become its identified vehicle. The callback learns whether either was picked.
        /// </summary>
        private void SubmitWithSelectedQualifier()
        {
            var code = SelectedPidCode ?? SelectedSidCode ?? SelectedSpnCode ?? SelectedTroubleCode ?? SelectedOemCode;
            var identified = false;
            if (code != null)
            {
                _svcRepairConnect.RepairConnectFault = FaultOf(code.Name);
                identified = true;
            }
            else if (selectedEngine != null)
            {
                var vehicle = new IdentifiedM1Vehicle(selectedYear?.Value, selectedMake?.Value, selectedModel?.Value, selectedEngine);
                if (selectedBrakes != null)
                    vehicle.SetBrakes(selectedBrakes);
                if (selectedTransmission != null)
                    vehicle.SetTransmission(selectedTransmission);
                IdentifiedM1VehicleDetails = _svcRepairConnect.IdentifiedM1VehicleDetails = vehicle;
                if (vehicleQualifyingOptions != null)
                {
                    vehicleQualifyingOptions.Year = vehicle.Year;
                    vehicleQualifyingOptions.Make = vehicle.Make;
                    vehicleQualifyingOptions.Model = vehicle.Model;
                    vehicleQualifyingOptions.Engine = selectedEngine;
                    vehicleQualifyingOptions.SelectedBrakes = vehicle.BrakesName;
                    vehicleQualifyingOptions.SelectedTransmission = vehicle.TransmissionName;
                }
                identified = true;
            }

            callback?.Invoke(identified);
        }

        /// <summary>
        /// Reads a selector term such as dtc-j1939|0-190-2 (source address, SPN, FMI), dtc-j1587-pid|128-100-1
        /// (MID, PID or SID, FMI), dtc-j2012|P0301 or dtc-oem|TRN-4521.
        /// </summary>
        private static RepairConnectFault FaultOf(string term)
        {
            var kind = term.Split('|')[0];
            var code = term.Substring(kind.Length + 1);
            var n = code.Split('-').Select(p => int.TryParse(p, out int v) ? v : 0).ToArray();
            switch (kind)
            {
                case "dtc-j1939": return RepairConnectFault.GetJ1939Fault(n[0], n[1], n[2]);
                case "dtc-j1587-pid": return RepairConnectFault.GetJ1708Fault(n[0], n[1], true, n[2]);
                case "dtc-j1587-sid": return RepairConnectFault.GetJ1708Fault(n[0], n[1], false, n[2]);
                case "dtc-j2012": return RepairConnectFault.GetObd2Fault(code.Substring(0, 1), code.Substring(1));
                default: return RepairConnectFault.GetOemFault(code);
            }
        }

        private void AddHandlersToQualifierLists()
        {
            foreach (var list in QualifierLists)
                list.CollectionChanged += User_Selections_Changed;
        }

        private void RemoveHandlersFromQualifierLists()
        {
            foreach (var list in QualifierLists)
                list.CollectionChanged -= User_Selections_Changed;
        }

        private void AddHandlersToDtcSelectorLists()
        {
            foreach (var list in DtcSelectorLists)
                list.CollectionChanged += User_Selections_Changed;
        }

        private void RemoveHandlersFromDtcSelectorLists()
        {
            foreach (var list in DtcSelectorLists)
                list.CollectionChanged -= User_Selections_Changed;
        }

        private void User_Selections_Changed(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Communications_BadRequestChanged(object sender, EventArgs e)
        {
            UpdateStatusText();
            Refresh();
        }

        private void _svcScanVehicle_HasInvalidVinChanged(object sender, EventArgs e)
        {
            UserCanEnterVin = !_svcScanVehicle.HasInvalidVIN && !useVin;
            UpdateStatusText();
        }

        private void FleetManagementAccessControl_NeedVehicleVinChanged(object sender, EventArgs e) => Refresh();

        private void VehicleQualifyingOptions_QualifiersChanged(object sender, EventArgs e)
        {
            UpdateSkipButton();
            Refresh();
        }

        private void Refresh()
        {
            SetButtonsEnabled();
            RaisePropertyChanged(nameof(ShowAllVehicleQualifiers));
            RaisePropertyChanged(nameof(MultipleEnginesOnVinDecode));
            RaisePropertyChanged(nameof(ShowSelectQualifiedVehicleButton));
            RaisePropertyChanged(nameof(BrakesTransmissionsVisible));
            RaisePropertyChanged(nameof(ShowBusyIndicator));
        }

        private static void Fill<T>(ObservableCollection<T> list, IEnumerable<T> items)
        {
            list.Clear();
            foreach (var item in items ?? Enumerable.Empty<T>())
                list.Add(item);
        }

        private static void RunOnMainThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
