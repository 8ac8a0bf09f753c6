/*
 * Tracks security-access failures, using an Xvds client and log service given as readonly
 * dependencies.
 */
using System.Linq;
using System.Threading.Tasks;
using CountlySDK;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public class CountlyFordSecurityService : ICountlyFordSecurityService
	{
		#region fields

		private readonly IXvdsClient xvdsClient;
		private readonly ILogService logService;

		#endregion fields

		public CountlyFordSecurityService(IXvdsClient xvdsClient, ILogService logService)
		{
			this.xvdsClient = xvdsClient;
			this.logService = logService;
		}

		/// <summary>
		/// Records one security-access failure per Ford module that the engine would not register.
		/// </summary>
		public async Task TrackFordSecurityFailures()
		{
			foreach (var module in xvdsClient.Modules.Where(m => m.AutoIdItem?.AssociatedMake == "Ford" && !m.Registered).ToList())
			{
				var segmentation = new Segmentation();
				segmentation.Add("Module", module.Name);
				segmentation.Add("RegistrationResult", module.RegistrationResult.ToString());
				if (!await CountlyService.RecordEvent(CountlyEventKeys.FordEcuSecurityAccessFailure, segmentation))
				{
					logService.WriteLine("Analytics event {0} for {1} not sent", CountlyEventKeys.FordEcuSecurityAccessFailure, module.Name);
				}
			}
		}
	}
}
