/*
 * Serves as the plugin's entry point. The constructor caches the views found in the executing
 * assembly. SetPrecondition turns a precondition name into one condition on a vehicle value, with
 * the threshold passed as text.
 */
using System.Reflection;

using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Xvds;


namespace Dorvodor.Hds.Plugin.Mbe
{
    public class Mbe : PluginBase
    {
        #region Constructors

        public Mbe()
        {
            CacheViewsByAssembly( Assembly.GetExecutingAssembly() );
        }

        #endregion Constructors

        #region Methods

        protected override void SetPrecondition( string precondition )
        {
            // A name that matches no case adds nothing. Each matched name adds exactly one
            // condition.
            switch ( precondition )
            {
                case "KOER":
                    AddPrecondition( Udi.EngineSpeed, TriggerType.GreaterThan, "400" );
                    break;

                case "KOEO":
                    AddPrecondition( Udi.EngineSpeed, TriggerType.LessThan, "0" );
                    break;

                case "OilTempAbove150F":
                    AddPrecondition( Udi.EngineOilTemperature, TriggerType.GreaterThan, "150", "65" );
                    break;

                case "VehicleNotMoving":
                    AddPrecondition( Udi.VehicleSpeed, TriggerType.LessThan, "0" );
                    break;

            }
        }

        #endregion Methods
    }
}
