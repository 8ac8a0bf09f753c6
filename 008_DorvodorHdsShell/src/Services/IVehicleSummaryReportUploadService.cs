/*
 * Single entry point that starts vehicle summary report uploads.
 */
namespace Dorvodor.Hds.Shell.Services
{
	public interface IVehicleSummaryReportUploadService
	{
		void Start();
	}
}
