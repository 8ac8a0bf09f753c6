/*
 * Deletes old summary reports in bulk, or one by file name.
 */
namespace Dorvodor.Hds.Shell.Services
{
    public interface IVehicleSummaryReportCleanupService
    {
        void DeleteOldVehicleSummaryReports();
        void DeleteVehicleSummaryReport(string filename);
    }
}
