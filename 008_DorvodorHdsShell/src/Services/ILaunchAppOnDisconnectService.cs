/*
 * Holds one OEM application setting that callers can read and replace.
 */
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
	public interface ILaunchAppOnDisconnectService
	{
		OemApplicationModel Application { get; set; }
	}
}
