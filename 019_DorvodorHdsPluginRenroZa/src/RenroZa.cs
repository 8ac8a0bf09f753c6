/*
 * Declares the plug-in entry point. The constructor caches the views found in this assembly.
 * SetPrecondition turns a precondition name into one or two checks registered through
 * AddPrecondition. LowIdle adds two RPM checks, AllowLow 100 and AllowHigh 750, so both bounds
 * apply together.
 */
using System.Reflection;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.RenroZa
{
    public class RenroZa : PluginBase
    {
        public RenroZa()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }
        protected override void SetPrecondition(string precondition)
        {
            // A precondition name that matches no case falls through the switch and adds no check.
            switch (precondition)
            {
                case "KOEO":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.AllowEqual, "0");
                    break;

                case "KOER":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.AllowLow, "400");
                    break;

                case "LowIdle":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.AllowLow, "100");
                    AddPrecondition(Udi.EngineSpeed, TriggerType.AllowHigh, "750");
                    break;

                case "ECTA160":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.AllowLow, "160", "71");
                    break;

                case "ParkBrakeSet":
                    AddPrecondition(Udi.ParkingBrakeSwitch, TriggerType.AllowEqual, "Set");
                    break;
            }
        }
    }

}
