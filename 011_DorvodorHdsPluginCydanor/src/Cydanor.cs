/*
 * Registers this plugin's views by scanning its own assembly and leaves view creation to the base
 * class. It also turns named precondition strings into triggers on vehicle speed and on
 * selected-gear wheel speed. "VehicleNotMoving" requires both to stay in the range 0 to 0.
 * "VehicleSpeedLess5mph" picks a threshold from the speed datapoint's units and adds GreaterThan
 * triggers. Any other name adds nothing.
 */
using System.Reflection;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Xvds;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Cydanor
{
    /// <summary>
    /// Provides the Cydanor implementation for the plugin.
    /// </summary>
    public class Cydanor : PluginBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Cydanor"/> class.
        /// </summary>
        public Cydanor()
        {
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        protected override UserControl CreateViewByFormId(FormId cydanorFormId, string[] fields)
        {
            return base.CreateViewByFormId(cydanorFormId, fields);
        }

        protected override void SetPrecondition(string precondition)
        {
            if (precondition == "VehicleNotMoving")
            {
                AddPrecondition( Udi.VehicleSpeed, TriggerType.InRange, "0.0", "0.0");
                AddPrecondition( Udi.WheelSpeedGearSlctd, TriggerType.InRange, "0.0", "0.0" );
            }
            else if (precondition == "VehicleSpeedLess5mph")
            {
                // The threshold stays 0.0 when the units are none of RPM, KPH or MPH, so the
                // triggers then fire on any positive speed.
                double vsThreshold = 0.0;
                IXvdsDatapoint xvdsDatapoint = Module.GetDatapoint(Udi.VehicleSpeed);
                // With no speed datapoint on the module, neither trigger is added.
                if (xvdsDatapoint == null) return;

                xvdsDatapoint.UpdateAttributes(DatapointAttributes.Units);
                if (xvdsDatapoint.Units.ToUpper() == "RPM")
                {
                    vsThreshold = 15;
                }
                else if (xvdsDatapoint.Units.ToUpper() == "KPH" || xvdsDatapoint.Units.ToUpper() == "MPH")
                {
                    // The KPH/MPH branch does not look at which of the two units was reported;
                    // only the module's unit type selects 5 (English) or 8.45.
                    if (Module.UnitType == UnitType.English)
                        vsThreshold = 5;
                    else
                        vsThreshold = 8.45;
                }
                // double.ToString uses the current culture, so 8.45 may be written as "8,45" on a
                // comma-decimal system.
                AddPrecondition( Udi.VehicleSpeed, TriggerType.GreaterThan, vsThreshold.ToString());
                AddPrecondition( Udi.WheelSpeedGearSlctd, TriggerType.GreaterThan, vsThreshold.ToString());
            }
        }
    }
}
