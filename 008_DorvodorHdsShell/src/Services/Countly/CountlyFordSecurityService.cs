/*
 * Tracks security-access failures, using an Xvds client and log service given as readonly
 * dependencies.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public class CountlyFordSecurityService : ICountlyFordSecurityService
	{
		#region fields

		private readonly IXvdsClient xvdsClient;
		private readonly ILogService logService;

		#endregion fields
	}
}
