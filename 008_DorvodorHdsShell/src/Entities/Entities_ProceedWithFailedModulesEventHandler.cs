/*
 * Handler returning bool over a module list; multicast invocation returns the last result.
 */
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
	public delegate bool ProceedWithFailedModulesEventHandler(IList<IXvdsModule> modules);
}
