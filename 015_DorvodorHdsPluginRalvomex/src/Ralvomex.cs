/*
 * Plugin entry class; its constructor passes its own assembly to the base CacheViewsByAssembly
 * call.
 */
using Dorvodor.Hds.Plugin.Base;
using System.Reflection;

namespace Dorvodor.Hds.Plugin.Ralvomex
{
    public class Ralvomex : PluginBase
    {
        public Ralvomex()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }
    }
}
