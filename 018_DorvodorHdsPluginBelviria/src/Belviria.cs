/*
 * Registers this plugin's views from its own assembly and turns precondition names into datapoint
 * triggers. Each recognised name adds one condition on engine RPM, vehicle speed or battery
 * voltage through AddPrecondition; any other name adds nothing.
 */
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Xvds;
using System.Reflection;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Belviria
{
    public class Belviria : PluginBase
    {
        public Belviria() : base()
        {
            // Views are cached from this plugin's own assembly rather than from the assembly that
            // calls it.
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }


        protected override UserControl? CreateViewByFormId(FormId belviriaFormId, string[] fields)
        {
            return base.CreateViewByFormId(belviriaFormId, fields);
        }

        protected override void SetPrecondition(string precondition)
        {
            // A string switch matches exactly and is case-sensitive. The limit value is passed on
            // as text, not parsed here.
            switch (precondition)
            {
                case "KOEO":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Equal, "0");
                    break;
                case "KOER":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.LowerLimit, "400");
                    break;
                case "VehicleStopped":
                    AddPrecondition(Udi.VehicleSpeed, TriggerType.Equal, "0");
                    break;
                case "BatteryGreater10.5":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.LowerLimit, "10.5");
                    break;
                case "EngineRPMLess400":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.UpperLimit, "400");
                    break;
            }
        }
    }

}
