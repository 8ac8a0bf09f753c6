/*
 * Four link states: two settled ones and two transitions between them.
 */
namespace Dorvodor.Hds.Shell.Entities
{
	public enum ConnectionType
	{
		Connected,
		Connecting,
		Disconnected,
		Disconnecting
	}
}
