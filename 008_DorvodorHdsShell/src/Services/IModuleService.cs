/*
 * Contract for facts about the connected vehicle's modules: its VIN, unit number and vehicle id, a
 * high-resolution data switch, and lookups of categories and datapoints. Most lookups come as a
 * pair of overloads, one for the whole vehicle and one for a single module. The Is checks classify
 * a module by its protocol and source address together.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IModuleService
	{
		/// <summary>
		/// UnitNumberChanged and VinChanged let views refresh when the matching property changes.
		/// </summary>
		event EventHandler UnitNumberChanged;

		event EventHandler VinChanged;

		bool HighResolutionDataEnabled { get; }

		IXvdsCategory SelectedDataCategory { get; set; }

		string UnitNumber { get; set; }

		string VehicleId { get; set; }

		string Vin { get; set; }

		/// <summary>
		/// Enabling and disabling are separate calls, and HighResolutionDataEnabled reports the
		/// current setting.
		/// </summary>
		void DisableHighResolutionData();

		void EnableHighResolutionData();

		string GetModuleDescription(IXvdsModule module);

		IXvdsModule FindParentModule(IXvdsModule module);

		IList<IXvdsCategory> GetCalibrationCategories();

		/// <summary>
		/// visibleOnly limits the result to categories marked visible.
		/// </summary>
		IList<IXvdsCategory> GetCalibrationCategories(IXvdsModule module, bool visibleOnly);

		IList<IXvdsDatapoint> GetRecordableDatapoints();

		IList<IXvdsDatapoint> GetRecordableDatapoints(IXvdsModule module);

		IList<IXvdsDatapoint> GetTripDatapoints();

		IList<IXvdsDatapoint> GetTripDatapoints(IXvdsModule module);

		IList<IXvdsDatapoint> GetVehicleInfoDatapoints(IXvdsModule module);

		IXvdsModule GetEngineModule();

		string GetVin();

		/// <summary>
		/// Takes the VIN as an argument, unlike GetVin, which takes none.
		/// </summary>
		string GetVehicleId(string vinNumber);

		bool IsEmission(Protocol protocol, int sourceAddress);

		bool IsEngine(Protocol protocol, int sourceAddress);

		bool IsAbs(Protocol protocol, int sourceAddress);

		bool IsTransmission(Protocol protocol, int sourceAddress);

		/// <summary>
		/// The connected modules, each once.
		/// </summary>
		IList<NotRedundantModule> GetNotRedundantModules();

		Entities.TroubleshootingModule GetModuleById(string id);

		bool IsLicensed { get; }

		/// <summary>
		/// Writes the module's pending calibrations; true when the module programmed them.
		/// </summary>
		bool ProgramCalibrations(IXvdsModule module);

		/// <summary>
		/// Reads the vehicle's VIN and vehicle id from the connected modules again.
		/// </summary>
		void Populate();
	}
}
