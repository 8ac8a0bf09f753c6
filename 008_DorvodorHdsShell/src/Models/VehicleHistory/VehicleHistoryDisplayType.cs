/*
 * Which part of a vehicle's history is shown: components, faults, or trip data.
 */
namespace Dorvodor.Hds.Shell.Models.VehicleHistory
{
	public enum VehicleHistoryDisplayType
	{
		Components,
		Faults,
		LifeTripData
	}
}
