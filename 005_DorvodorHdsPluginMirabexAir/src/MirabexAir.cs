/*
 * Caches the views in its own assembly when constructed, and answers each caution-dialog command
 * with the same fixed reply whatever its fields hold.
 */
using Dorvodor.Hds.Plugin.Base;
using System.Reflection;

namespace Dorvodor.Hds.Plugin.MirabexAir
{
    public class MirabexAir : PluginBase
    {
        public MirabexAir()
            : base()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        protected override void HandleShowCautionDialogCommand(string[] fields, out bool handled)
        {
            Module.SendMessageResponse(0, "0");
            
            handled = true;
        }
    }
}
