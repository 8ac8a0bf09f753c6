/*
 * Tracks module data for analytics, using readonly activation-code manager and log service
 * dependencies.
 */
using Dorvodor.Hds.Shell.Models;
using Dorvodor.IQ.Platform.ActivationCodeDecoder;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public class CountlyModuleTrackingService : ICountlyModuleTrackingService
	{
		#region fields

		private readonly IActivationCodeManagerService activationCodeManagerService;
		private readonly ILogService logService;

		#endregion fields
	}
}
