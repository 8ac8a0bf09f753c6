/*
 * Sender-and-arguments handler shape carrying a ScanVehicleEventArgs.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public delegate void ScanVehicleEventHandler(object sender, ScanVehicleEventArgs e);
}
