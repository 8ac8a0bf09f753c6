/*
 * A configuration item that groups a vehicle's module entries in a list.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
	public interface ILmtConfigVehicle : ILmtConfigItem
	{
		List<ILmtConfigModule> Modules { get; }
	}
}
