/*
 * Tracks module data for analytics, using readonly activation-code manager and log service
 * dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CountlySDK;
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

		public CountlyModuleTrackingService(IActivationCodeManagerService activationCodeManagerService, ILogService logService)
		{
			this.activationCodeManagerService = activationCodeManagerService;
			this.logService = logService;
		}

		/// <summary>
		/// Records each connected module under the event of its make; makes not listed are not tracked.
		/// </summary>
		public async Task TrackAllModuleDataAsync(IEnumerable<ModuleModel> modules)
		{
			var applications = activationCodeManagerService.GetInstalledApplications();
			foreach (var module in modules.Where(m => m.Module != null).ToList())
			{
				var application = applications.FirstOrDefault(a => a.ModuleId == module.Module.ModuleId);
				var make = module.Module.AutoIdItem?.AssociatedMake;
				if (make == null || !CountlyModuleManufacturerEvents.Events.TryGetValue(make, out var key))
				{
					continue;
				}
				var segmentation = new Segmentation();
				segmentation.Add("Manufacturer", make);
				segmentation.Add("Module", module.Name);
				segmentation.Add("Version", application?.Version?.ToString());
				if (!await CountlyService.RecordEvent(key, segmentation))
				{
					logService.WriteLine("Analytics event {0} for {1} not sent", key, module.Name);
				}
			}
		}
	}
}
