/*
 * Sets up the plugin. The constructor hands this assembly's views to CacheViewsByAssembly.
 * SetPrecondition turns a semicolon-separated list of named conditions into datapoint triggers.
 * The caution dialog command is answered at once. CynonoFormID holds the form ids that tie each
 * view class to its form.
 */
namespace Dorvodor.Hds.Plugin.Cynono
{
    using System.Reflection;
    using Base;
    using Base.Entities;
    using Xvds;

    public class Cynono : PluginBase
    {
        public Cynono()
        {
            // Each view class in this assembly carries a PluginView attribute with a CynonoFormID
            // value, which links the class to its form.
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        protected override void SetPrecondition(string preconditions)
        {
            // Tokens must match a case exactly, including letter case. A token with surrounding
            // spaces or an unknown name falls through and adds nothing, and a repeated token adds
            // its trigger twice. For example "KOEO;VehicleStopped" adds engine speed equal to 0
            // and vehicle speed equal to 0.
            var conditions = preconditions.Split(';');
            foreach (var condition in conditions)
            {
                switch (condition)
                {
                    case "VehicleSpeedLess60mph":
                        // Thresholds are passed as strings, for numeric limits and for gear names
                        // such as "Drive" alike.
                        AddPrecondition(Udi.VehicleSpeed, TriggerType.LessThan, "60");
                        break;
                    case "KOEO":
                        AddPrecondition(Udi.EngineSpeed, TriggerType.Equals, "0");
                        break;
                    case "KOER":
                        // Engine running is taken as engine speed above 400, while engine off
                        // needs it to equal exactly 0.
                        AddPrecondition(Udi.EngineSpeed, TriggerType.GreaterThan, "400");
                        break;
                    case "VehicleStopped":
                        AddPrecondition(Udi.VehicleSpeed, TriggerType.Equals, "0");
                        break;
                    case "BatteryGreater10.5":
                        AddPrecondition(Udi.BatteryVolts, TriggerType.GreaterThan, "10.5");
                        break;
                    case "EngineRPMLess400":
                        AddPrecondition(Udi.EngineSpeed, TriggerType.LessThan, "400");
                        break;
                    case "EngineRPMLess6000":
                        AddPrecondition(Udi.EngineSpeed, TriggerType.LessThan, "6000");
                        break;
                    case "EngineRPMLess1500":
                        AddPrecondition(Udi.EngineSpeed, TriggerType.LessThan, "1500");
                        break;
                    case "SelectedGearDrive":
                        AddPrecondition(Udi.GearSelected, TriggerType.Equals, "Drive");
                        break;
                    case "SelectedGearReverse":
                        // ActSelectedGear was missing for Gen 1. For some reason, 3306 is usable for Gen 1.
                        AddPrecondition(3306, TriggerType.Equals, "Reverse");
                        break;
                    case "SelectedGearFifth":
                        AddPrecondition(Udi.GearSelected, TriggerType.Equals, "Fifth");
                        break;
                }
            }
        }

        protected override void HandleShowCautionDialogCommand(string[] fields, out bool handled)
        {
            // Replies to the caution dialog command with 0 and "0" straight away and marks it
            // handled, so this method shows no dialog.
            Module.SendMessageResponse(0, "0");
            handled = true;
        }
    }

    public static class CynonoFormID
    {
        /// <summary>
        /// Each form id is a plain number cast to FormId. The view classes use these values in
        /// their PluginView attributes.
        /// </summary>
        public const FormId RESET_TRANS_HEALTH_MONITOR = (FormId)307;
        public const FormId GEN5_OUTPUT = (FormId)306;
        public const FormId SHIFT_ADAPT_MONITOR = (FormId)304;
        public const FormId IO_FUNCTIONS = (FormId)303;
    }
}
