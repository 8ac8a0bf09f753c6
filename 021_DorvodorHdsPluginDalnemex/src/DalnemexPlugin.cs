/*
 * Registers the Dalnemex plug-in with its base class, which caches the view types found in this
 * assembly when it is constructed. The class is named apart from the namespace, which the view
 * models name in Dalnemex.Properties.
 */
using Dorvodor.Hds.Plugin.Base;
using System.Reflection;

namespace Dorvodor.Hds.Plugin.Dalnemex
{
    /// <summary>
    /// Dalnemex Special Test Plugin
    /// </summary>
    public class DalnemexPlugin : PluginBase
    {
        public DalnemexPlugin()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }
    }
}
