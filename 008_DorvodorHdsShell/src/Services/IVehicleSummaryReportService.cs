/*
 * Health-report generation with start and generated events (the latter carrying a string), two
 * readiness flags, Initialize and a blocking wait.
 */
using System;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IVehicleSummaryReportService
	{
		event EventHandler<string> HealthReportGenerated;
		event EventHandler HealthReportGenerationStarted;
		bool AllModulesInitialized { get; set; }
		bool VinEntered { get; set; }

		void Initialize();

		void WaitForCompletion();
	}
}
