/*
 * Names the analytics events: app start, security failures, modules, VIN, repair-content gaps,
 * per-engine summaries and scan mode.
 */
namespace Dorvodor.Hds.Shell.Services.Countly
{
	public enum CountlyEventKeys
	{
		/// <summary>
		/// Values count from 0 in declaration order, so inserting a key shifts every later value.
		/// </summary>
		AppStart,
		FordEcuSecurityAccessFailure,
		VehicleModules,
		Vin,
		// New Repair Connect Event Keys
		RepairConnectNoDescription,
		ModuleFallback,
		UndefinedFaultCode,
		VariantMismatch,
        // Engine Track Keys
        TorlalorEngineSummary,
        TorronixEngineSummary,
        DetriotDieselEngineSummary,
        MaxxforceEngineSummary,
        BelviriaEngineSummary,
        PaccarEngineSummary,
        // Scan mode
        ScanMode
	}
}
