/*
 * Uploads one health report's content with product id and device detail.
 */
namespace Dorvodor.Hds.Shell.Services
{
	public interface IVehicleSummaryServiceWrapper
	{
		bool UploadHealthReport(string reportContent, int productId, string deviceDetail);
	}
}
