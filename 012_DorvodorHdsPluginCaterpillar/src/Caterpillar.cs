using System.Reflection;
using Dorvodor.Hds.Plugin.Base;

namespace Dorvodor.Hds.Plugin.Caterpillar
{
	public class Caterpillar : PluginBase
	{
		public Caterpillar()
			: base()
		{
			CacheViewsByAssembly(Assembly.GetExecutingAssembly());
		}
	}
}
