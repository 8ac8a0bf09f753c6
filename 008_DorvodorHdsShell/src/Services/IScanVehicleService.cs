/*
 * Identifies a vehicle through an adapter. BeginScan and Scan each come with and without an
 * explicit mode. Progress shows in ScanState and ScanVehicleStateChanged, and results in
 * AutoIdItems, Vin and VinIsValid.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IScanVehicleService
	{
		event ScanVehicleEventHandler ScanVehicleStateChanged;

		List<AutoIdItem> AutoIdItems { get; }

		string Rp1210Implementation { get; set; }

		AutoIdScanMode ScanMode { get; }

		ScanVehicleState ScanState { get; }

		string Vin { get; }

		bool VinIsValid { get; }

		void BeginScan();

		void BeginScan(AutoIdScanMode scanMode);

		void Scan();

		void Scan(AutoIdScanMode scanMode);

		/// <summary>
		/// Takes a list and returns a list, so callers should use the returned one.
		/// </summary>
		List<AutoIdItem> SortAutoIdItems(List<AutoIdItem> autoIdItems);

		event System.EventHandler HasInvalidVinChanged;

		bool HasInvalidVIN { get; set; }

		bool DecodingVin { get; set; }

		bool LoadingVehicleProtocols { get; set; }

		bool ActivatingModules { get; }

		bool NonDtcCommunications { get; }

		bool ShowNoVehicleProtocolsAvailableStatus { get; set; }

		bool IsActivatingMandatoryProtocol { get; set; }

		TroubleshootingModule TroubleshootingModuleInfo { get; set; }

		TroubleshootingModule IdentifiedModuleDefinition { get; set; }

		string ModuleId { get; set; }

		void FireScanProtocolActivatedFailureEvent(System.Exception exception);

		System.Threading.Tasks.Task LearnProtocolCompatibility();

		void CancelScanVehicle();
	}
}
