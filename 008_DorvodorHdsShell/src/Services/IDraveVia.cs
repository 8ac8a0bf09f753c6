/*
 * Shows the update dialog, optionally forcing a recheck or requiring registration.
 */
namespace Dorvodor.Hds.Shell.Services
{
	public interface IDraveVia
	{
		void ShowCheckForUpdatesDialog(bool forceRecheck, bool mustBeRegistered);
	}
}
