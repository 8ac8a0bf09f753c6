/*
 * Reads and writes one configuration file: the list of implementations, the default one, each
 * implementation's path, and its device id per protocol. Setters report success as bool.
 */
using Dorvodor.Rp1210Api;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IAppConfigReaderWriter
	{
		string FileName { get; }

		string[] GetImplementations();

		bool SetImplementations(string[] implementations);

		string GetDefaultImplementation();

		bool SetDefaultImplementation(string value);

		string GetImplementationPath(string implementation);

		bool SetImplementationPath(string implementation, string path);

		bool DeleteSection(string section);

		short GetDeviceId(string implementation, string protocol);

		bool SetDeviceIds(string implementation, IProtocolInfo[] protocols, IDeviceInfo device);
	}
}
