/*
 * Adapts the shared plugin base to light and medium trucks by overriding three hooks: caution
 * handling, view creation and precondition setup. A caution request reads its type from field 2.
 * The DPF loading-state caution becomes a message box that shows the live loading value, and every
 * caution is then acknowledged to the module. Views come from the base class, and routine views
 * also receive the default enumeration id. Precondition names arrive as strings and are turned
 * into datapoint trigger conditions; names not listed here go on to the base class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Controls;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Lmt.Properties;
using Dorvodor.Hds.Plugin.Lmt.View;
using Dorvodor.Xvds;
using Dorvodor.Hds.Plugin.Lmt.ViewModel;

namespace Dorvodor.Hds.Plugin.Lmt
{
    public class LightMediumTruck : PluginBase
    {
        #region Constructor

        public LightMediumTruck()
        {
            // Hands the base class this plugin's own assembly for view caching before any view is
            // created.
            CacheViewsByAssembly(Assembly.GetExecutingAssembly());
        }

        #endregion

        #region Methods

        protected override void HandleShowCautionDialogCommand(string[] fields, out bool handled)
        {
            var dialogType = (CautionDialog)int.Parse(fields[2]);

            //Note: Certain cautions need to be processed differently than others
            //      For Example "DpfLoadingState" needs to fetch the corresponding
            //      Datapoint value so it can be displayed to the user
            if (dialogType.Equals(CautionDialog.DpfRegenLoadingState))
            {
                //Fetch corresponding "DpfLoading" value
                var dpfLoading = Module.GetDatapoint(SupportedUdis.GasolineParticulateFilter1LoadingState);
                // No dialog is shown when the module has no such datapoint, but the caution is
                // still acknowledged below.
                if (dpfLoading != null)
                {
                    // Refreshes the datapoint's attributes before Value is read so the message
                    // shows a current reading; the resource text holds the literal placeholder
                    // 1111, which Replace swaps for that reading.
                    dpfLoading.UpdateAttributes(DatapointAttributes.All);
                    MessageBoxEx.Show(Resources.DpfRegenLoadingStateError.Replace("1111", dpfLoading.Value), "Error", MessageBoxButton.OK);
                }
            }

            // Every caution type, whether shown or not, is answered with "0" and reported as
            // handled.
            Module.SendMessageResponse(0, "0");

            handled = true;
        }

        protected override UserControl CreateViewByFormId(FormId lmtFormId, string[] fields)
        {
            var userControl = base.CreateViewByFormId(lmtFormId, fields);

            if (userControl != null)
            {
                // Only views whose DataContext is a RoutineViewModel get the default enumeration,
                // and only when the inherited defaultEnumId is non-empty; a null view is returned
                // unchanged.
                if (userControl.DataContext is RoutineViewModel model && !string.IsNullOrEmpty(defaultEnumId))
                    model.DefaultEnumeration = defaultEnumId;
            }

            return userControl;
        }

        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeEnumCasesNoDefault")]
        protected override void SetPrecondition(string precondition)
        {
            // Matching on the name is exact and case-sensitive; each case adds one or more
            // conditions through AddPrecondition, given a datapoint id, a trigger type and one or
            // two threshold strings.
            switch (precondition)
            {
                case "SystemVoltageHi":
                    AddPrecondition(SupportedUdis.BatteryPotentialVoltage, TriggerType.TriggerAbove, "9");
                    break;
                case "DPFInhibitNone":
                    AddPrecondition(SupportedUdis.DPFRegenerationInhibitStatus, TriggerType.EqualToValue, "None");
                    break;
                case "WheelSpdZero":
                    // Adds one zero-speed condition for each of the four axle speed datapoints.
                    AddPrecondition(SupportedUdis.WheelBasedSpeedFrontAxleR8, TriggerType.EqualToValue, "0");
                    AddPrecondition(SupportedUdis.WheelBasedSpeedFrontAxle2R8, TriggerType.EqualToValue, "0");
                    AddPrecondition(SupportedUdis.WheelBasedSpeedRearAxle2R8, TriggerType.EqualToValue, "0");
                    AddPrecondition(SupportedUdis.WheelBasedSpeedRearAxleR8, TriggerType.EqualToValue, "0");
                    break;
                case "WheelSpdLessThan4":
                    AddPrecondition(SupportedUdis.WheelBasedSpeedFrontAxleR8, TriggerType.TriggerUnder, "4", "6");
                    AddPrecondition(SupportedUdis.WheelBasedSpeedFrontAxle2R8, TriggerType.TriggerUnder, "4", "6");
                    AddPrecondition(SupportedUdis.WheelBasedSpeedRearAxle2R8, TriggerType.TriggerUnder, "4", "6");
                    AddPrecondition(SupportedUdis.WheelBasedSpeedRearAxleR8, TriggerType.TriggerUnder, "4", "6");
                    break;
                case "PrkingBrkSwitchOn":
                    // The expected value is passed as a single string that lists alternatives;
                    // ParkingBrakeEngaged adds exactly the same condition.
                    AddPrecondition(SupportedUdis.ParkBrakeSwitch85, TriggerType.EqualToValue, "On | Active | True");
                    break;
                case "PrkingBrkSwitchOff":
                    AddPrecondition(SupportedUdis.ParkBrakeSwitch85, TriggerType.EqualToValue, "Off | Inactive | False");
                    break;
                case "ParkNeutral": //Current Gear
                    AddPrecondition(SupportedUdis.ShiftSelectorPosition, TriggerType.EqualToValue, "Park / Neutral");
                    break;                
                case "Neutral": //Current Gear
                    AddPrecondition(SupportedUdis.ShiftSelectorPosition, TriggerType.EqualToValue, "Neutral");
                    break;
                case "Drive": //Current Gear
                    AddPrecondition(SupportedUdis.ShiftSelectorPosition, TriggerType.EqualToValue, "Drive");
                    break;
                case "NeutralGear":
                    AddPrecondition(SupportedUdis.CurrentGear, TriggerType.EqualToValue, "Neutral");
                    break;
                case "RpmAbove1500":
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerAbove, "1500");
                    break;
                case "RpmBelow1400":
                    // An Above and an Under on the same datapoint bound it from both sides: here
                    // engine speed between 100 and 1400, and in KOERAtIdle between 550 and 1000.
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerAbove, "100");
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerUnder, "1400");
                    break;
                case "DownstreamDpfTemp":
                    AddPrecondition(SupportedUdis.GasolineParticulateFilterTemperature, TriggerType.TriggerAbove, "260","127");
                    break;
                case "EGTLow":
                    AddPrecondition(SupportedUdis.EngineExhaustGasTemperature, TriggerType.TriggerUnder, "194","90");
                    break;
                case "CrankReqSigNo":
                    AddPrecondition(SupportedUdis.TransmissionNeutralStartStatus, TriggerType.EqualToValue, "No");
                    break;
                case "BrakeSwitchOn":
                    AddPrecondition(SupportedUdis.BrakeSwitch2, TriggerType.EqualToValue, "On");
                    break;
                case "BrakeSwitchApplied":
                    AddPrecondition(SupportedUdis.BrakeSwitch2, TriggerType.EqualToValue, "Applied");
                    break;
                case "RPMbelow100":
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerUnder, "100");
                    break;
                case "RPMbelow400":
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerUnder, "400");
                    break;
                case "RpmAbove1300":
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerAbove, "1300");
                    break;
                case "TransFluidTempBelow135DegC":
                    // Lower and upper limits on one datapoint form a window; in each pair the
                    // second value equals the first converted from °F to °C, e.g. (275 − 32) × 5/9
                    // = 135, matching the name.
                    AddPrecondition(SupportedUdis.TransmissionOilTemperature, TriggerType.TriggerAbove, "63", "17");
                    AddPrecondition(SupportedUdis.TransmissionOilTemperature, TriggerType.TriggerUnder, "275", "135");
                    break;
                case "KOERAtIdle":
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerAbove, "550");
                    AddPrecondition(SupportedUdis.EngineSpeedR3, TriggerType.TriggerUnder, "1000");
                    break;
                case "VehicleSpdLessThan3":
                    AddPrecondition(SupportedUdis.ESCVehicleSpeedR3, TriggerType.TriggerUnder, "3", "5");
                    break;
                case "VehicleSpdGreaterThan5":
                    AddPrecondition(SupportedUdis.ESCVehicleSpeedR3, TriggerType.TriggerAbove, "5", "8");
                    break;
                case "BrakeSwitchOff":
                    AddPrecondition(SupportedUdis.BrakeSwitch2, TriggerType.EqualToValue, "Off");
                    break;
                case "Park": //Current Gear
                    AddPrecondition(SupportedUdis.ShiftSelectorPosition, TriggerType.EqualToValue, "Park");
                    break;
                case "FuelLevelAbove25Percent":
                    // Uses a raw datapoint id instead of a SupportedUdis member; this is the only
                    // case that keeps the returned condition, which may be null, and when one is
                    // returned it marks an invalid reading as acceptable.
                    var condition = AddPrecondition(1490, TriggerType.TriggerAbove, "25");
                    if (condition != null)
                        condition.IsInvalidValueAcceptable = true;
                    break;
                case "GearPark":
                    // Also addressed by raw id and compared with the exact text "GEAR P".
                    AddPrecondition(2800, TriggerType.EqualToValue, "GEAR P");
                    break;
                case "ParkingBrakeEngaged":
                    AddPrecondition(SupportedUdis.ParkBrakeSwitch85, TriggerType.EqualToValue, "On | Active | True");
                    break;
                case "CoolantTempAbove158":
                    AddPrecondition(SupportedUdis.EngineCoolantTemperature, TriggerType.TriggerAbove,"158","70");
                    break;
                case "CoolantTempAbove180":
                    AddPrecondition(SupportedUdis.EngineCoolantTemperature, TriggerType.TriggerAbove,"180", "82");
                    break;
                case "ParkingBrakeEngaged2":
                    AddPrecondition(SupportedUdis.ParkBrakeSwitch85, TriggerType.EqualToValue, "Yes");
                    break;
                case "DefTankTempAbove20":
                    AddPrecondition(982, TriggerType.TriggerAbove, "20", "-6");
                    break;
                case "DefTankTempLowHi":
                    // Lower and upper limits on the same raw id; each second value is the first
                    // converted from °F to °C, e.g. (31.28 − 32) × 5/9 = −0.4.
                    AddPrecondition(982, TriggerType.TriggerAbove, "31.28", "-0.4");
                    AddPrecondition(982, TriggerType.TriggerUnder, "121.928", "49.96");
                    break;
                case "DefTankLevelAbove15":
                    AddPrecondition(SupportedUdis.RemoteBatteryLevel1, TriggerType.TriggerAbove, "15");
                    break;
                case "IdleShutdownEnabled":
                    AddPrecondition(SupportedUdis.VehicleECMIdleShutdownStatus, TriggerType.EqualToValue, "Enable");
                    break;
                // Accepted without adding any condition; because this case exists, the name never
                // reaches the base class.
                case "DPFDownTempHi":
                    break;
                default:
                    // Any other name, including a different-case spelling of one above, is left to
                    // the base class.
                    base.SetPrecondition(precondition);
                    break;
            }
        }

        #endregion
    }
}
