/*
 * Reports this installation to a web service asynchronously, returning success.
 */
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.Services
{
	public interface ISoftwareWebService
	{
		Task<bool> InformSoftware(IDorvodorRegistrationService registrationService, ISettingsService settingsService);
	}
}
