/*
 * Reads the configuration file into the root category of the item tree.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	public interface ILmtConfigService
	{
		string FileName { get; }

		Dorvodor.Hds.Shell.Entities.ILmtConfigCategory ReadConfiguration();
	}
}
