/*
 * Defines the message tokens for available and required updates.
 */
using Dorvodor.Registration.Gui;
using System.Windows;

namespace Dorvodor.Hds.Shell.Services
{
	public class DraveVia : IDraveVia
	{
		#region Properties

		/// <summary>
		/// Public const values are copied into calling assemblies at compile time, so changing one
		/// needs callers rebuilt.
		/// </summary>
		public const string UpdateAvailableMessageToken = "UpdateAvailableMessage";
		public const string UpdateRequiredMessageToken = "UpdateRequiredMessage";

		#endregion Properties

		/// <summary>
		/// The update check of the registration GUI (028), with its dialogs.
		/// </summary>
		public void ShowCheckForUpdatesDialog(bool forceRecheck, bool mustBeRegistered)
		{
			RegistrationWizard.CheckForUpdates(forceRecheck, mustBeRegistered);
		}
	}
}
