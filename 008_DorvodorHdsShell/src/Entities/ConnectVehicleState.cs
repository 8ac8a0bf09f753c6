/*
 * Values for a vehicle connection's state: working steps and final outcomes.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public enum ConnectVehicleState
	{
		None,
		RunningDdecReports,
		RegisteringModules,
		AcquiringUnitNumber,
		Success,
		Failure
	}
}
