/*
 * Gathers OEM report data per module and writes it into a health report, optionally appending it.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IOemReportService
	{
		void Initialize();

		void GatherOemReportData(IXvdsModule module);

		void WriteOemReportToVehicleHealthReport(IXvdsModule module, string pathToHealthReport, bool appendOemReportToHealthReport);
	}
}
