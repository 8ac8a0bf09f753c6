/*
 * Sends analytics for a sequence of vehicle modules as one awaited task.
 */
using Dorvodor.Hds.Shell.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public interface ICountlyModuleTrackingService
	{
		Task TrackAllModuleDataAsync(IEnumerable<ModuleModel> modules);
	}
}
