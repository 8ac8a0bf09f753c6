/*
 * Maps named precondition tags to trigger rules, each comparing one vehicle data item against a
 * threshold or text value. The constructor caches the views defined in this plugin's own assembly.
 * SetPrecondition overrides the base handler: listed tags add one or more rules through
 * AddPrecondition, and every other tag goes to the base implementation. Some rules pass a second
 * value next to the first, such as a Fahrenheit limit with a Celsius counterpart.
 */
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Xvds;
using System.Reflection;

namespace Dorvodor.Hds.Plugin.Torronix
{
    /// <summary>
    /// The Torronix Plugin class. Top level to hold the data required for Torronix Plugin Logic
    /// </summary>
    public class Torronix : PluginBase
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="Torronix" /> class.</summary>
        public Torronix()
            : base()
        {
            // Scanning the executing assembly registers the views this plugin defines, so they are
            // cached by the time construction finishes.
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        #endregion Constructors
        #region Methods

        /// <summary>
        /// Adds the precondition triggers for the given precondition tag
        /// </summary>
        /// <param name="precondition">The precondition tag.</param>
        protected override void SetPrecondition(string precondition)
        {
            // Matching is an exact, case-sensitive string comparison, so a tag with different
            // casing falls through to the base handler.
            switch (precondition)
            {
                case "KOEO":
                    // KOEO requires motor speed exactly 0, while KOER below requires more than
                    // 400; thresholds are always passed as strings.
                    AddPrecondition(UdiDefinitions.MOTOR_SPEED, TriggerType.UnitIsEqual, "0");
                    break;

                case "KOER":
                    AddPrecondition(UdiDefinitions.MOTOR_SPEED, TriggerType.UnitIsGreaterThan, "400");
                    break;

                case "PTOActive":
                    AddPrecondition(5442, TriggerType.UnitIsEqual, "Active");
                    break;

                case "VehicleNotMoving":
                    AddPrecondition(UdiDefinitions.VEHICLE_SPEED, TriggerType.UnitIsEqual, "0");
                    break;

                case "VoltageAbove10V":
                    AddPrecondition(UdiDefinitions.SYSTEM_VOLTAGE, TriggerType.UnitIsGreaterThan, "10");
                    break;

                case "OilTempAbove131F":
                    // The second value is the Fahrenheit limit converted to Celsius: (131 - 32) *
                    // 5 / 9 = 55.
                    AddPrecondition(UdiDefinitions.MOTOR_OIL_TEMP, TriggerType.UnitIsGreaterThan, "131", "55");
                    break;

                case "AccPedalZero":
                    AddPrecondition(UdiDefinitions.PERCENT_DEMAND, TriggerType.UnitIsEqual, "0");
                    break;

                case "ECTAbove106F":
                    // The Celsius values are rounded inconsistently: 106F is 41.1C but given as
                    // 42, and 150F is 65.6C but given as 65. When one limit changes, the other
                    // must be updated by hand.
                    AddPrecondition(UdiDefinitions.MVP_COOLANT_TEMP, TriggerType.UnitIsGreaterThan, "106", "42");
                    break;

                case "ECTBelow150F":
                    AddPrecondition(UdiDefinitions.MVP_COOLANT_TEMP, TriggerType.UnitIsLessThan, "150", "65");
                    break;

                case "ECTAbove50F":
                    AddPrecondition(UdiDefinitions.MVP_COOLANT_TEMP, TriggerType.UnitIsGreaterThan, "50", "10");
                    break;

                case "ECTAbove170F":
                    AddPrecondition(UdiDefinitions.MVP_COOLANT_TEMP, TriggerType.UnitIsGreaterThan, "170", "76");
                    break;

                case "TankLvlAbv10":
                    AddPrecondition(UdiDefinitions.RED_DEF_LEVEL_PCNT, TriggerType.UnitIsGreaterThan, "10");
                    break;

                case "TrannyInNeutral":
                    AddPrecondition(UdiDefinitions.TRANSMISSION_GEAR_POSITION, TriggerType.UnitIsEqual, Resources.TransmissionInNeutralPosition);
                    break;

                // One tag adds four rules at once: engine speed above 400, transmission in
                // neutral, coolant above 122F (50C), and heating valve duty cycle below 86.
                case "DefHeatingValve":
                    AddPrecondition(UdiDefinitions.MOTOR_SPEED, TriggerType.UnitIsGreaterThan, "400");
                    AddPrecondition(UdiDefinitions.TRANSMISSION_GEAR_POSITION, TriggerType.UnitIsEqual, Resources.TransmissionInNeutralPosition);
                    AddPrecondition(UdiDefinitions.MVP_COOLANT_TEMP, TriggerType.UnitIsGreaterThan, "122", "50");
                    AddPrecondition(UdiDefinitions.DEF_HEATING_VALVE_DUTY_CYCLE, TriggerType.UnitIsLessThan, "86", "30");
                    break;

                case "TransPressureAbv94":
                    // The three pressure tags all use raw item id 1315, and each second value is
                    // about 6.9 times the first (94 to 648, 102 to 703, 145 to 1000).
                    AddPrecondition(1315, TriggerType.UnitIsGreaterThan, "94", "648");
                    break;

                case "TransPressureAbv102":
                    AddPrecondition(1315, TriggerType.UnitIsGreaterThan, "102", "703");
                    break;

                case "TransPressureBelow145":
                    AddPrecondition(1315, TriggerType.UnitIsLessThan, "145", "1000");
                    break;
                case "ParkBrakeEngaged":
                    // Both parking brake tags test the same item, one for the text "Engaged" and
                    // the other for "Active".
                    AddPrecondition(UdiDefinitions.PARKING_BRAKE_SWITCH, TriggerType.UnitIsEqual, "Engaged");
                    break;
                case "ParkBrakeSwitchActive":
                    AddPrecondition(UdiDefinitions.PARKING_BRAKE_SWITCH, TriggerType.UnitIsEqual, "Active");
                    break;
                case "GearLevelPositionNeutral":
                    AddPrecondition(1519, TriggerType.UnitIsEqual, "Neutral");
                    break;

                case "CountershaftSpeedZero":
                    // This is the only equality rule here that passes a second value, and both
                    // values are 0.
                    AddPrecondition(UdiDefinitions.TRANSMISSION_OUTPUT_SPEED, TriggerType.UnitIsEqual, "0", "0");
                    break;

                default:
                    // Unknown tags are passed on unchanged, so this class only adds to or replaces
                    // the base tag set.
                    base.SetPrecondition(precondition);
                    break;
            }
        }

        #endregion Methods
    }
}
