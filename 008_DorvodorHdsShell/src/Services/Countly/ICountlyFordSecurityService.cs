/*
 * Sends ECU security-access failure analytics as one awaited task.
 */
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.Services.Countly
{
	public interface ICountlyFordSecurityService
	{
		Task TrackFordSecurityFailures();
	}
}
