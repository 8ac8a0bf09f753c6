/*
 * Registers this engine maker's plugin with the host: it caches the views in its own assembly at
 * construction, leaves view creation to the base class, and turns named test preconditions into
 * live-data trigger checks. SetPrecondition maps each known key to one AddPrecondition call with a
 * data identifier, a comparison and a limit, and hands any other key to the base class unchanged.
 */
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Reflection;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Torlalor
{
    /// <summary>
    /// Torlalor plugin
    /// </summary>
    public class Torlalor : PluginBase
    {
        #region constructor/destructors

        /// <summary>
        /// Torlalor plugin constructor
        /// </summary>
        public Torlalor()
        {
            // Done in the constructor, so the cache is filled before any view can be requested; it
            // passes the assembly that holds the PluginView-tagged views.
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        #endregion constructor/destructors

        #region override methods

        /// <summary>
        /// Create view by form id
        /// </summary>
        /// <param name="torlalorFormId">form id</param>
        /// <param name="fields">fields</param>
        /// <returns>plugin view</returns>
        protected override UserControl CreateViewByFormId(FormId torlalorFormId, string[] fields)
        {
            // Adds no behaviour; every form id resolves through the base lookup.
            return base.CreateViewByFormId(torlalorFormId, fields);
        }

        /// <summary>
        /// Set precondition
        /// </summary>
        /// <param name="precondition">precondition</param>
        protected override void SetPrecondition(string precondition)
        {
            // Keys match as exact, case-sensitive strings, so different spelling or case falls
            // through to the base class.
            switch (precondition)
            {
                case "KOER":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.LessThanOrEqual, "400");
                    break;
                case "VehicleStopped":
                    AddPrecondition(Udi.VehicleSpeed, TriggerType.Equals, "0");
                    break;
                case "BatteryGreater10.5":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.LessThanOrEqual, "10.5");
                    break;
                case "EngineRPMLess400":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.GreaterThanOrEqual, "400");
                    break;
                case "CruiseControlEnabled":
                    // Resources binds through the using directive to the base library's class, the
                    // one the BrakeOff case names in full, so the check compares against its
                    // localized text.
                    AddPrecondition(5404, TriggerType.Equals, Resources.Enabled);
                    break;
                case "ECTAbove160F":
                    // The limit is passed twice: 160, and 71.1, which is 160 converted from
                    // Fahrenheit to Celsius ((160 − 32) × 5 / 9 ≈ 71.1).
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.LessThanOrEqual, "160", "71.1");
                    break;
                case "BrakeOff":
                    AddPrecondition(Udi.BrakeSwitch, TriggerType.Equals, Dorvodor.Hds.Plugin.Base.Properties.Resources.Released);
                    break;
                case "AcceleratorDisengaged":
                    AddPrecondition(Udi.AcceleratorPedalPosition, TriggerType.Equals, "0");
                    break;
                case "PTOEnabled":
                    // Identifiers 3502 and 3632 to 3634 are raw numbers, not Udi names.
                    AddPrecondition(3502, TriggerType.Equals, Resources.Enabled);
                    break;
                case "PTOPumpMode":
                    AddPrecondition(3632, TriggerType.Equals, Resources.Enabled);
                    break;
                case "TransmissionDrivenPTO":
                    AddPrecondition(3633, TriggerType.Equals, Resources.Enabled);
                    break;
                case "TransmissionDrivenPTODisabled":
                    AddPrecondition(3633, TriggerType.Equals, Resources.Disabled);
                    break;
                case "PTOIgnoreVSSDisabled":
                    AddPrecondition(3634, TriggerType.Equals, Resources.Disabled);
                    break;
                default:
                    // Keys listed above never reach the base class, so they replace any base
                    // handling of the same name.
                    base.SetPrecondition(precondition);
                    break;
            }
        }

        #endregion override methods
    }
}
