using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// The manufacturer's (OEM) faults the faults screen groups under its OEM entry: faults of modules the scan
    /// marks manufacturer specific or named OEM, and J1939 faults on the SPNs the standard leaves to manufacturers.
    /// </summary>
    public static class OemUtil
    {
        private const string Oem = "OEM";

        /// <summary>
        /// J1939's manufacturer-specific (proprietary) SPN range.
        /// </summary>
        private const int FirstProprietarySpn = 520192;
        private const int LastProprietarySpn = 524287;

        public static bool IsOemFault(string moduleShortName, string spn, string fmi)
        {
            // The SPN may come as the attribute's text ("description : name=value").
            var value = spn?.Substring(spn.LastIndexOf('=') + 1).Trim();
            return moduleShortName == Oem || (int.TryParse(value, out var number) && number >= FirstProprietarySpn && number <= LastProprietarySpn);
        }

        public static bool IsOemFaultCode(IXvdsFaultCode faultCode) =>
            faultCode != null && (IsOemFault(faultCode.Module?.ShortName, faultCode.Spn.Value, faultCode.Fmi.Value) || faultCode.Module?.AutoIdItem?.IsOemSpecific == true);

        /// <summary>
        /// Only a fault to be logged and shown goes into the manufacturer list; one only to be logged stays with its module.
        /// </summary>
        public static bool IsOemFaultCode(IXvdsFaultCode faultCode, FaultsViewModel.IncludeInManufacturerList include) =>
            include == FaultsViewModel.IncludeInManufacturerList.LogAndShow && IsOemFaultCode(faultCode);

        public static bool IsOemModuleFaultCode(string moduleShortName, IXvdsFaultCode faultCode) =>
            moduleShortName == Oem || faultCode?.Module?.AutoIdItem?.IsOemSpecific == true;

        public static bool IsOemModule(IXvdsVehicleProtocol protocol, string moduleShortName) =>
            moduleShortName == Oem || protocol?.Modules.FirstOrDefault(m => m.ShortName == moduleShortName)?.AutoIdItem?.IsOemSpecific == true;

        public static bool IsOemFaultTable(IXvdsVehicleProtocol protocol, IXvdsDataSource table) =>
            table?.Source != null && IsOemModule(protocol, table.Source.ShortName);

        /// <summary>
        /// An adapter (RP1210 implementation) of the manufacturer's own.
        /// </summary>
        public static bool IsOemInterface(string rp1210Implementation) =>
            rp1210Implementation?.IndexOf(Oem, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Torlalor's rapid relay ignition controller, whose interface reports the vehicle's faults as the manufacturer's.
        /// </summary>
        public static bool IsTorlalorRapidRelayIgnitionControllerInterface(IModuleService moduleService, string rp1210Implementation) =>
            rp1210Implementation?.IndexOf("Torlalor", StringComparison.OrdinalIgnoreCase) >= 0 && rp1210Implementation.IndexOf("Relay", StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Drops from the faults those that are not among the manufacturer faults.
        /// </summary>
        public static void FilterInvalidFaults(OemName deviceType, IEnumerable<FaultModel> oemFaults, List<FaultModel> faults)
        {
            var valid = oemFaults.ToList();
            faults.RemoveAll(f => !valid.Contains(f));
        }

        public static OemInfo FindOemInfo(string faultCodeTableName) => new OemInfo(OemManufacturerType.Unknown);
    }

    /// <summary>
    /// The manufacturer a fault code table belongs to.
    /// </summary>
    public class OemInfo
    {
        public OemInfo(OemManufacturerType manufacturer)
        {
            Manufacturer = manufacturer;
        }

        public OemManufacturerType Manufacturer { get; }
    }

    public enum OemManufacturerType
    {
        Unknown
    }

    /// <summary>
    /// The fault whose details are shown or printed.
    /// </summary>
    public class PrintFaultCommandExecuteEventArgs : EventArgs
    {
        public FaultModel FaultModel { get; set; }
    }

    public static class FaultExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new ObservableCollection<T>(items);

        public static void RemoveAll<T>(this ObservableCollection<T> items, Func<T, bool> match)
        {
            foreach (var item in items.Where(match).ToList())
                items.Remove(item);
        }

        public static void AddRange<T>(this ObservableCollection<T> items, IEnumerable<T> added)
        {
            foreach (var item in added.ToList())
                items.Add(item);
        }

        public static void ReplaceItemsWith<T>(this List<T> items, IEnumerable<T> replacement)
        {
            var replacementItems = replacement.ToList();
            items.Clear();
            items.AddRange(replacementItems);
        }

        public static bool HasText(this string text) => !string.IsNullOrWhiteSpace(text);

        /// <summary>
        /// Alert text on one line, without surplus spaces.
        /// </summary>
        public static string CleanAlerts(this string text) => string.Join(" ", text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// The undefined parameter a fault stands for; with the fault's code and description where they may be sent.
        /// </summary>
        public static UndefinedParameter ToUndefinedParameter(this IXvdsFaultCode fault, bool withFault) => new UndefinedParameter
        {
            Id = fault.Id.Value,
            VehicleProtocol = fault.VehicleProtocol?.Name,
            ModuleName = fault.Module?.Name,
            ModuleId = fault.Module?.ModuleId ?? 0,
            FaultCodeSpn = fault.Spn.Value,
            FaultCodeFmi = fault.Fmi.Value,
            FaultCode = withFault ? fault.Name : null,
            FaultDesc = withFault ? fault.Description : null
        };

        public static UndefinedParameter ToUndefinedParameter(this FaultModel fault, bool withFault) => fault.Fault.ToUndefinedParameter(withFault);
    }
}
