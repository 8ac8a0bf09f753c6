/*
 * A configuration tree item that carries one module's id, protocol, auto-id scan mode, file and
 * CAN channel settings.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
	public interface ILmtConfigModule : ILmtConfigItem
	{
		int ModuleId { get; }

		Protocol Protocol { get; }

		AutoIdScanMode AutoIdScanMode { get; }

		string BinFile { get; }

		string EcuId { get; }

		string PlatformRestraint { get; }

		int CanChannel { get; }
	}
}
