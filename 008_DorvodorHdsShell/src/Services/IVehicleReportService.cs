/*
 * Deletes vehicle reports that the implementation treats as old.
 */
namespace Dorvodor.Hds.Shell.Services
{
	public interface IVehicleReportService
    {
        void DeleteOldVehicleReports();
    }
}
