/*
 * Construction hands this assembly's view classes to the inherited view cache.
 */
using System.Reflection;

using Dorvodor.Hds.Plugin.Base;

namespace Dorvodor.Hds.Plugin.Generic
{
	public class GenericPluginBase : PluginBase
	{
		public GenericPluginBase()
		{
			this.CacheViewsByAssembly( Assembly.GetExecutingAssembly());
		}
	}
}
