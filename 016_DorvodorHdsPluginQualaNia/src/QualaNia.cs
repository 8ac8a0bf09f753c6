/*
 * Registers the transmission special-test plug-in with its base class, which caches the view types
 * found in this assembly when it is constructed.
 */
using Dorvodor.Hds.Plugin.Base;
using System.Reflection;

namespace Dorvodor.Hds.Plugin.QualaNia
{
    /// <summary>
    /// Transmission Special Test Plugin
    /// </summary>
    public class QualaNia : PluginBase
    {
        /// <summary>
        /// Plugin Constructor
        /// </summary>
        public QualaNia()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }
    }
}
