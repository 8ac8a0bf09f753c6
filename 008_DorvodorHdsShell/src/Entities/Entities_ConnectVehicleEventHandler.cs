/*
 * Sender-and-arguments handler shape carrying a ConnectVehicleEventArgs.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public delegate void ConnectVehicleEventHandler(object sender, ConnectVehicleEventArgs e);
}
