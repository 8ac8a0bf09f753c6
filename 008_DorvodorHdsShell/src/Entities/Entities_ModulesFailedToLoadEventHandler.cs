/*
 * Void handler type that takes a list of IXvdsModule objects.
 */
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
	public delegate void ModulesFailedToLoadEventHandler(IList<IXvdsModule> modules);
}
