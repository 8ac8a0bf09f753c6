using System.Collections.Generic;
using Dorvodor.IQ.Platform.ActivationCodeDecoder;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IActivationCodeManagerService
	{
		/// <summary>
		/// Whether an installed application is activated; repair-information features depend on it.
		/// </summary>
		bool Activated { get; }

		/// <summary>
		/// Product ids are shorts.
		/// </summary>
		bool CreateModuleDefinition(short productId, VehicleApplication application);

		/// <summary>
		/// Returns whether the data file was deleted.
		/// </summary>
		bool DeleteDataFile();

		/// <summary>
		/// Must run before module definitions are created.
		/// </summary>
		bool InitializeDataFile(short productId, string path, string productName);

		IList<VehicleApplication> GetInstalledApplications();

		/// <summary>
		/// All applications, installed or not.
		/// </summary>
		IList<VehicleApplication> GetAllVehicleApplications();
	}
}
