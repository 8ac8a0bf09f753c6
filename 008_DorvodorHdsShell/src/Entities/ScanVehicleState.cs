/*
 * Vehicle scan states: idle, running, and the two outcomes.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public enum ScanVehicleState
	{
		None,
		Scanning,
		Success,
		Failure
	}
}
