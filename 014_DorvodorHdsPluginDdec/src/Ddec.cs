/*
 * Registers this plugin's views and turns named precondition strings into checks on engine
 * datapoints. The constructor hands its own assembly to the base class so that the view classes
 * compiled alongside it are cached. SetPrecondition overrides a base hook. Each recognised name
 * adds one precondition made of a datapoint identifier, a comparison type and a threshold string;
 * some cases also pass a second string. A name that matches no case adds nothing and raises no
 * error.
 */
using System.Reflection;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Ddec.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Ddec
{
    public class Ddec : PluginBase
    {
        public Ddec()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        protected override void SetPrecondition(string precondition)
        {
            // Matching is exact and case-sensitive on the whole string, so a misspelt or
            // differently cased name silently adds no precondition.
            switch (precondition)
            {
                case "EngineSpdAbove1000":
                    AddPrecondition(Udi.EngineSpeed, Base.Entities.TriggerType.Greater, "1000");
                    break;

                case "EngineStateIdle":
                    AddPrecondition(Udi.EngineOperatingState, Base.Entities.TriggerType.Equal, "Engine Idle");
                    break;

                case "EngineStateTorqueDemand":
                    AddPrecondition(Udi.EngineOperatingState, Base.Entities.TriggerType.Equal, "Torque Demand");
                    break;

                case "KOER":
                    // This case checks engine speed against 400 rather than checking the operating
                    // state the way the two idle and torque cases do.
                    AddPrecondition(Udi.EngineSpeed, Base.Entities.TriggerType.Greater, "400");
                    break;

                case "FuelTempAbove50":
                    // Members of DDEC6_Udi need an explicit cast to int before being passed as the
                    // identifier, while the Udi members are passed as they stand.
                    AddPrecondition((int)DDEC6_Udi.FuelTemperature, Base.Entities.TriggerType.Greater, "50", "10");
                    break;

                case "VehCheckStatusPositive":
                    AddPrecondition((int)DDEC6_Udi.VehCheckStatusPositive, Base.Entities.TriggerType.Equal, "True");
                    break;

                case "CoolantTempAbove122":
                    // The three coolant cases use the same datapoint and comparison and differ
                    // only in their two strings.
                    AddPrecondition(Udi.EngineCoolantTemperature, Base.Entities.TriggerType.Greater, "122", "50");
                    break;

                case "CoolantTempAbove160":
                    AddPrecondition(Udi.EngineCoolantTemperature, Base.Entities.TriggerType.Greater, "160", "71");
                    break;

                case "CoolantTempAbove176":
                    AddPrecondition(Udi.EngineCoolantTemperature, Base.Entities.TriggerType.Greater, "176", "80");
                    break;

                case "AirCoolerOutletTempAbove61":
                    AddPrecondition((int)DDEC6_Udi.AirCoolerOutletTemp, Base.Entities.TriggerType.Greater, "61", "16");
                    break;

                case "LeakCount10":
                    AddPrecondition((int)DDEC6_Udi.LeakCounter, Base.Entities.TriggerType.Equal, "10");
                    break;

                case "SRA3StatusCode":
                    AddPrecondition((int)DDEC6_Udi.SRA3StatusCode, Base.Entities.TriggerType.Equal, "Ok");
                    break;
            }
        }
    }
}
