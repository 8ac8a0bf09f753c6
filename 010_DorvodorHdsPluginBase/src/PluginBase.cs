/*
 * Receives host messages for a diagnostic test, builds the precondition and test screens, and
 * switches between them as vehicle readings move in or out of range. ParseMessage sends
 * start-test, caution-dialog and version commands to handlers, and passes anything not fully
 * handled to the current test view model on the UI thread. A start-test command creates the
 * precondition view first, reads the test datapoint's reference attributes into precondition
 * models, then builds the test view from the form-id cache that a subclass fills through
 * CacheViewsByAssembly. The static PreconditionViewModel is shared by all instances; its range
 * event and the test view model's hide event decide which screen DisplayPluginView shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Base.View;
using System.Reflection;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Base
{
    public class PluginBase : IGuiExtensionPlugin, IDisposable
    {
        /// <summary>
        /// Static, so every plugin instance sees the same precondition view model;
        /// SetupPreconditionView replaces it on each start-test command and CleanupPreconditions
        /// sets it back to null.
        /// </summary>
        public static PreconditionViewModel PreconditionViewModel = null;

        private UserControl testView = null;
        private UserControl preconditionView = null;
        /// <summary>
        /// Maps each form id to the UserControl type marked with it, filled by CacheViewsByAssembly
        /// and read by CreateViewByFormId; a form id that was never cached yields no test view.
        /// </summary>
        private Dictionary<FormId, Type> testCache = new Dictionary<FormId, Type>();
        /// <summary>
        /// Collects every model built by AddPrecondition; ReadTestAttributes copies it into the
        /// precondition view model's observable collection.
        /// </summary>
        private List<ConditionalValueModel> preconditions = new List<ConditionalValueModel>();
        /// <summary>
        /// Set from a DefaultEnumId entry in the test datapoint's reference attributes and left
        /// unchanged when no such entry is present.
        /// </summary>
        protected string defaultEnumId = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginBase" /> class.
        /// </summary>
        public PluginBase()
        {
        }

        /// <summary>
        /// Raised to ask the host to show a view, either the precondition screen or the test
        /// screen; nothing is shown while no handler is attached.
        /// </summary>
        public event EventHandler<DisplayPluginViewEventArgs> DisplayPluginView;
        public IXvdsModule Module { get; set; }
        /// <summary>
        /// Assigned by CreateViewByFormId from the new test view's DataContext, and receives every
        /// message this class does not fully handle.
        /// </summary>
        public PluginViewModelBase ViewModel { get; set; }

        public virtual void ParseMessage(string message)
        {
            // fields[0] carries the command code; start-test messages also carry the form id in
            // fields[1] and the datapoint id in fields[2].
            string[] fields = XvdsClient.SplitXvdsMessage(message);

            // A first field that is not an integer skips all command handling and goes straight to
            // the view model.
            if (int.TryParse(fields[0], out int control))
            {
                switch (control)
                {
                    case (int)PluginCommand.StartTest:
                        // The base handler sets handled to true only when the attributes fail;
                        // after a successful start it stays false, so the message is also passed
                        // to the new test view model below.
                        HandleStartTestCommand(fields, out bool handled);
                        if (handled) // success
                        {
                            return;
                        }

                        break;
                    case (int)PluginCommand.ShowCautionDialog:
                        // The base handler replies "0" and leaves show false, so the caution
                        // command is still passed to the view model afterwards.
                        HandleShowCautionDialogCommand(fields, out bool show);
                        if (show) // success
                        {
                            return;
                        }

                        break;
                    case (int)PluginCommand.GetPluginVersion:
                        // Replies with the numeric value of TestCommand.OK followed by the § field
                        // separator, and does not pass the message on.
                        Module.SendMessageResponse(0, $"{TestCommand.OK:d}§");
                        return;
                    default:
                        break;
                }
            }

            // View models are touched on the WPF dispatcher thread; CheckBeginInvokeOnUI runs the
            // call at once when already on that thread and queues it otherwise.
            DispatcherHelper.CheckBeginInvokeOnUI(() => { ViewModel?.ParseMessage(fields); });
        }

        /// <summary>
        /// Must be called by a subclass before any start-test command, since CreateViewByFormId
        /// finds forms only through this cache. A type whose form id is already cached replaces the
        /// earlier entry, because the indexer assigns instead of adding.
        /// </summary>
        protected void CacheViewsByAssembly(Assembly assembly)
        {
            Type[] types = assembly.GetTypes();
            foreach (Type t in types)
            {
                // Looking for types that has a PluginViewAttribute attribute defined.
                PluginViewAttribute attr = t.GetCustomAttribute<PluginViewAttribute>();
                if (attr != null)
                {
                    // Add the formId and user control type to the dictionary.
                    testCache[attr.FormId] = t;
                }
            }
        }

        /// <summary>
        /// Subclasses may override this to show a caution dialog and set handled to true so the
        /// message is not passed on.
        /// </summary>
        protected virtual void HandleShowCautionDialogCommand(string[] fields, out bool handled)
        {
            // Ok to start test
            handled = false;
            Module.SendMessageResponse(0, "0");
        }

        protected virtual void HandleStartTestCommand(string[] fields, out bool handled)
        {
            // fields[2] must be an unsigned integer string; uint.Parse throws otherwise, before
            // any view is built.
            IXvdsDatapoint testResult = Module.CreateDatapoint(uint.Parse(fields[2]));

            // Must come before ReadTestAttributes, which stores the parsed preconditions in the
            // PreconditionViewModel created here.
            SetupPreconditionView();

            if (!ReadTestAttributes(testResult))
            {
                string msg = $"{TestCommand.FAIL_NO_PRECONDITIONS:d}";
                Module.SendMessageResponse(0, msg);

                // Test attributes were not ok.  Done.
                handled = true;
                return;
            }

            // Only a number that names a defined FormId member builds a test view; any other value
            // leaves the precondition view and passes the message on unhandled.
            if (int.TryParse(fields[1], out int formId) && Enum.IsDefined(typeof(FormId), formId))
            {
                FormId lmtFormId = (FormId)formId;

                testView = CreateViewByFormId(lmtFormId, fields);
                if (DisplayPluginView != null)
                {
                    // The test view is shown at once only when every precondition is already in
                    // range; otherwise it waits until the range event reports in range and
                    // PreconditionViewModel_PreconditionStatusChanged shows it.
                    if (PreconditionViewModel == null || PreconditionViewModel.PreconditionsInRange)
                    {
                        DisplayPluginView(this, new DisplayPluginViewEventArgs(testView));
                    }
                }
            }

            handled = false;
        }

        /// <summary>
        /// Each call makes a new precondition view and points the shared static view model at its
        /// DataContext, then hooks the range event that drives which screen is shown.
        /// </summary>
        private void SetupPreconditionView()
        {
            if (PreconditionViewModel != null)
            {
                PreconditionViewModel.PreconditionsOutOfRangeChanged -= PreconditionViewModel_PreconditionStatusChanged;
                PreconditionViewModel.CleanupSilent();
            }

            preconditions.Clear();
            preconditionView = new PreconditionView();
            PreconditionViewModel = (PreconditionViewModel)preconditionView.DataContext;
            PreconditionViewModel.Module = Module;
            PreconditionViewModel.PreconditionsOutOfRangeChanged += PreconditionViewModel_PreconditionStatusChanged;
        }

        /// <summary>
        /// Reads the datapoint's reference attribute as §-separated key=value pairs. For example
        /// "Preconditions=KOEO;BrakeApplied§DefaultEnumId=7" adds the engine-speed and brake
        /// models, then sets defaultEnumId to "7". A null attribute leaves everything unchanged.
        /// </summary>
        private bool ReadTestAttributes(IXvdsDatapoint dp)
        {
            bool ok = true;

            // Get custom response
            dp.UpdateAttributes(DatapointAttributes.ReferenceUrl);
            string url = dp.ReferenceUrl;
            if (url == null)
            {
                return ok;
            }

            string[] arr = url.Split('§');
            foreach (string kv in arr)
            {
                if (!string.IsNullOrEmpty(kv))
                {
                    if (kv.IndexOf('=') != -1)
                    {
                        // Only the text between the first and second '=' becomes the value, so
                        // anything after a second '=' is dropped.
                        string[] keyVal = kv.Split('=');
                        string key = keyVal[0];
                        string val = keyVal[1];
                        // Keys other than the two below are ignored without error.
                        switch (key)
                        {
                            case "Preconditions":
                                // Each Preconditions entry adds to the models already in the list,
                                // and the whole list is then copied into the view model's
                                // collection.
                                SetPreconditions(val);
                                PreconditionViewModel.Preconditions = new System.Collections.ObjectModel.ObservableCollection<ConditionalValueModel>(this.preconditions);
                                break;
                            case "DefaultEnumId":
                                this.defaultEnumId = val;
                                break;
                        }
                    }
                }
            }

            return ok;
        }

        private void SetPreconditions(string preconditions)
        {
            // Each name between semicolons is handled alone, so "KOEO;WOT" adds two models; an
            // empty or unknown name adds nothing.
            string[] arr = preconditions.Split(';');
            foreach (string pre in arr)
            {
                SetPrecondition(pre);
            }
        }

        /// <summary>
        /// Maps a precondition name to one or more datapoint checks. Where two values are passed,
        /// the first applies when the module's UnitType is Customary and the second otherwise; for
        /// example CoolantTempHi asks for a minimum of 160 under Customary units and 71 under any
        /// other setting. Unknown names fall through without adding anything.
        /// </summary>
        protected virtual void SetPrecondition(string precondition)
        {
            switch (precondition)
            {
                case "KOEO":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Equal, "0");
                    break;
                case "KOER":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "100");
                    break;
                case "CoolantTempHi":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "160", "71");
                    break;
                case "WOT":
                    AddPrecondition(Udi.AcceleratorPedalPosition, TriggerType.Equal, Resources.FullPedal);
                    break;
                case "VehicleSpdZero":
                case "VehicleStopped":
                    AddPrecondition(Udi.VehicleSpeed, TriggerType.Equal, "0");
                    break;
                case "BrakeApplied":
                    AddPrecondition(Udi.BrakeSwitch, TriggerType.Equal, Resources.Applied);
                    break;
                case "BrakeReleased":
                    AddPrecondition(Udi.BrakeSwitch, TriggerType.Equal, Resources.Released);
                    break;
                case "BatteryGreater10.5":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.Minimum, "10.5");
                    break;
                case "BatteryVoltGreater10":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.Minimum, "10");
                    break;
                case "SystemVoltageHi":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.Minimum, "9");
                    break;
                case "RPMbelow400":
                case "EngineRPMLess400":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Maximum, "400");
                    break;
                case "ParkBrakeApplied":
                    AddPrecondition(Udi.ParkingBrakeSwitch, TriggerType.Equal, Resources.ParkBrakeApplied);
                    break;
                case "ParkBrakeAppliedEPA13":
                    AddPrecondition(Udi.ParkingBrakeSwitch, TriggerType.NotEqual, Resources.ParkBrakeNotApplied);
                    break;
                case "CylinderBalancing":
                    AddPrecondition(Udi.AcceleratorPedalPosition, TriggerType.Equal, "0");
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "400");
                    AddPrecondition(Udi.TransmissionCurrentRange, TriggerType.Equal, Resources.TransmissionInNeutralPosition);
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "95", "35");
                    break;
                case "CylinderBalancingWOTrans":
                    AddPrecondition(Udi.AcceleratorPedalPosition, TriggerType.Equal, "0");
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "400");
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "95", "35");
                    break;
                case "CrankOrKoeo":
                    AddPrecondition(Udi.EngineSpeed, TriggerType.Maximum, "300");
                    break;
                case "ECTAbove41F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "41", "5");
                    break;
                case "ECTAbove50F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "50", "10");
                    break;
                case "ECTAbove140F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "140", "60");
                    break;
                case "ECTAbove68F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "68", "20");
                    break;
                case "ECTAbove77F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "77", "25");
                    break;
                case "ECTAboveNegative58F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "-58", "-50");
                    break;
                case "ECTBelow248F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Maximum, "248", "120");
                    break;
                case "ECTBelow212F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Maximum, "212", "100");
                    break;
                case "FuelTempAbove68F":
                    AddPrecondition(Udi.EngineFuel1Temp, TriggerType.Minimum, "68", "20");
                    break;
                case "AccPedalZero":
                    AddPrecondition(Udi.AcceleratorPedalPosition, TriggerType.Equal, "0");
                    break;
                case "AmTemAbv32F":
                    AddPrecondition(Udi.AmbientAirTemp, TriggerType.Minimum, "32", "0");
                    break;
                case "TankLvlAbv10":
                    AddPrecondition(Udi.DefTankLevel, TriggerType.Minimum, "10");
                    break;
                case "VehicleSpeedLess5mph":
                {
                    double value = 0;
                    // A module without this datapoint adds no speed preconditions for this name.
                    IXvdsDatapoint dp = Module.GetDatapoint(Udi.VehicleSpeed);
                    if (dp == null)
                    {
                        break;
                    }

                    dp.UpdateAttributes(DatapointAttributes.Units);
                    // The limit depends on the datapoint's display units; with units other than
                    // RPM, KPH or MPH, value stays 0, so both limits become a maximum of zero.
                    string units = dp.Units.ToUpper();

                    if (units == "RPM")
                    {
                        value = 15;
                    }
                    else if (units == "KPH" || units == "MPH")
                    {
                        if (Module.UnitType == UnitType.English)
                        {
                            value = 5;
                        }
                        else
                        {
                            value = 8.45;
                        }
                    }

                    // The same limit is applied to both speed datapoints, formatted with the
                    // current culture by ToString.
                    AddPrecondition(Udi.VehicleSpeed, TriggerType.Maximum, value.ToString());
                    AddPrecondition(Udi.WheelSpeedGearSlctd, TriggerType.Maximum, value.ToString());
                    break;
                }

                case "VehicleSpeedLess2dot7kph":
                {
                    IXvdsDatapoint dp = Module.GetDatapoint(Udi.VehicleSpeed);
                    if (dp == null)
                    {
                        break;
                    }

                    dp.UpdateAttributes(DatapointAttributes.Units);
                    string units = dp.Units.ToUpper();

                    if (units == "RPM")
                    {
                        AddPrecondition(Udi.VehicleSpeed, TriggerType.Maximum, "15");
                        AddPrecondition(Udi.WheelSpeedGearSlctd, TriggerType.Maximum, "15");
                    }
                    else if (units == "KPH" || units == "MPH")
                    {
                        // Both datapoints get a maximum of 1 under Customary units and 2.7 under
                        // any other setting.
                        AddPrecondition(Udi.VehicleSpeed, TriggerType.Maximum, "1", "2.7");
                        AddPrecondition(Udi.WheelSpeedGearSlctd, TriggerType.Maximum, "1", "2.7");
                    }

                    break;
                }

                case "AmbientTempAbove0F":
                    AddPrecondition(Udi.AmbientAirTemp, TriggerType.Minimum, "0", "-18");
                    break;
                case "AmbientTempAboveNegative58F":
                    AddPrecondition(Udi.AmbientAirTemp, TriggerType.Minimum, "-58", "-50");
                    break;
                case "DefTankLevelAbove25":
                    AddPrecondition(Udi.DefTankLevel, TriggerType.Minimum, "25");
                    break;
                case "DefTankLevelAbove10":
                    AddPrecondition(Udi.DefTankLevel, TriggerType.Minimum, "10");
                    break;
                case "DefTankTempAbove21F":
                    AddPrecondition(Udi.DefTankTemp, TriggerType.Minimum, "21", "-6");
                    break;
                case "DefTankTempAbove32":
                    AddPrecondition(Udi.DefTankTemp, TriggerType.Minimum, "32", "0");
                    break;
                case "DefTankTempBelow125":
                    AddPrecondition(Udi.DefTankTemp, TriggerType.Maximum, "125", "52");
                    break;
                case "DefTempAbove14F":
                    AddPrecondition(Udi.SCRDEFTemperature, TriggerType.Minimum, "14", "-10");
                    break;
                case "ParkNeutral":
                    AddPrecondition(Udi.TransmissionCurrentRange, TriggerType.Equal, Resources.ParkNeutral);
                    break;
                case "CruiseControlEnabled":
                    AddPrecondition(Udi.CrzCntrActivState, TriggerType.Equal, Resources.Enabled);
                    break;
                case "PTOEnabled":
                    AddPrecondition(Udi.PowertakeoffGov1State, TriggerType.Equal, Resources.Enabled);
                    break;
                case "PTOPumpMode":
                    AddPrecondition(Udi.ModeSelectGov1PTO, TriggerType.Equal, Resources.Enabled);
                    break;
                case "TransmissionDrivenPTO":
                    AddPrecondition(Udi.OverrideGov1PTO, TriggerType.Equal, Resources.Enabled);
                    break;
                case "TransmissionDrivenPTODisabled":
                    AddPrecondition(Udi.OverrideGov1PTO, TriggerType.Equal, Resources.Disabled);
                    break;
                case "PTOIgnoreVSSDisabled":
                    AddPrecondition(Udi.OverrideGov2PTO, TriggerType.Equal, Resources.Disabled);
                    break;
                case "ParkBrakeEngaged":
                    AddPrecondition(Udi.ParkingBrakeSwitch, TriggerType.Equal, Resources.Engaged);
                    break;
                case "AccelPedalReleased":
                    AddPrecondition(Udi.AcceleratorPedalPosition, TriggerType.Equal, "0");
                    break;
                case "AccelPedalPosRel":
                    AddPrecondition(Udi.PterAccelMp1ShFrPos, TriggerType.Equal, "Released");
                    break;
                case "ClutchReleased":
                    AddPrecondition(Udi.ClutchSwitch, TriggerType.Equal, Resources.Released);
                    break;
                case "TransmissionInNeutral":
                    AddPrecondition(Udi.TransmissionCurrentRange, TriggerType.Equal, Resources.Neutral);
                    break;
                case "AftHydrocarbonDosingProhibited":
                    AddPrecondition(Udi.PterDoserForbiddenStatus, TriggerType.Equal, Resources.False);
                    break;
                case "EngineOperatingStateIdling":
                    AddPrecondition(Udi.EngineOperatingState, TriggerType.Equal, Resources.Idling);
                    break;
                case "EngineOperatingStateStationary":
                    AddPrecondition(Udi.EngineOperatingState, TriggerType.Equal, Resources.Stationary);
                    break;
                case "BrakePedalReleased":
                    AddPrecondition(Udi.BrakeSwitch, TriggerType.Equal, Resources.Released);
                    break;
                case "DpfRegenInhibitSwitchPositionNotActive":
                    AddPrecondition(Udi.DpfRegenerationInhibitSwitch, TriggerType.Equal, Resources.NotActive);
                    break;
                case "ScrPumpStateInitialising":
                    AddPrecondition(Udi.PterSCRPumpState, TriggerType.Equal, Resources.Initialising);
                    break;
                case "OilTempAbove36F":
                    AddPrecondition(Udi.EngineOilTemperature, TriggerType.Minimum, "36", "2");
                    break;
                case "OilTempAbove77F":
                    AddPrecondition(Udi.EngineOilTemperature, TriggerType.Minimum, "77", "25");
                    break;
                case "FuelZero":
                    AddPrecondition(Udi.FuelRate, TriggerType.Equal, "0");
                    break;
                case "BatteryA11":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.Minimum, "11");
                    break;
                case "BatteryB16":
                    AddPrecondition(Udi.BatteryVolts, TriggerType.Maximum, "16");
                    break;
                case "ECTAN58F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Minimum, "-58", "-50");
                    break;
                case "ECTB212F":
                    AddPrecondition(Udi.EngineCoolantTemperature, TriggerType.Maximum, "212", "100");
                    break;
                case "AmbientTempAN58F":
                    AddPrecondition(Udi.ShroudAAT, TriggerType.Minimum, "-58", "-50");
                    break;
                case "VehMotionParked":
                    AddPrecondition(Udi.VehicleMotionDisplay, TriggerType.Equal, "PARKED");
                    break;
                case "RemoteAcceleratorPedalOrLeverEnabled":
                    AddPrecondition(Udi.CcRmAccelEnableSw, TriggerType.Equal, Resources.Enable);
                    break;
            }
        }

        /// <summary>
        /// Uses one value for both unit systems, for checks such as an engine speed of zero or a
        /// text state.
        /// </summary>
        protected ConditionalValueModel AddPrecondition(Udi udi, TriggerType trigger, string val)
        {
            return AddPrecondition(udi, trigger, val, val);
        }

        protected ConditionalValueModel AddPrecondition(Udi udi, TriggerType trigger, string englishValue, string metricValue)
        {
            return AddPrecondition((int)udi, trigger, englishValue, metricValue);
        }

        protected ConditionalValueModel AddPrecondition(int udi, TriggerType trigger, string val)
        {
            return AddPrecondition(udi, trigger, val, val);
        }

        /// <summary>
        /// Every overload ends here. When the module has no datapoint for the id, nothing is added
        /// and null is returned, so callers must allow for a null model. Descriptions and display
        /// units are refreshed before the model is built, and the value is chosen by the module's
        /// current UnitType.
        /// </summary>
        protected ConditionalValueModel AddPrecondition(int udi, TriggerType trigger, string englishValue, string metricValue)
        {
            IXvdsDatapoint dp = Module.GetDatapoint(udi);
            if (dp != null)
            {
                dp.UpdateDescriptions();
                dp.UpdateAttributes(DatapointAttributes.Units);
                var model = new ConditionalValueModel(dp, trigger, Module.UnitType == UnitType.English ? englishValue : metricValue);
                preconditions.Add(model);
                return model;
            }

            return null;
        }

        /// <summary>
        /// Switches the screen on each range change: out of range shows the precondition view, and
        /// in range shows the test view if one was built. Nothing is shown while no
        /// DisplayPluginView handler is attached.
        /// </summary>
        public void PreconditionViewModel_PreconditionStatusChanged(object sender, bool preconditionsInRange)
        {
            if (DisplayPluginView != null)
            {
                if (!preconditionsInRange)
                {
                    DisplayPluginView(this, new DisplayPluginViewEventArgs(preconditionView));
                }
                else
                {
                    if (testView != null)
                    {
                        DisplayPluginView(this, new DisplayPluginViewEventArgs(testView));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the view with its parameterless constructor and makes its DataContext the current
        /// ViewModel, so later messages reach it. The DataContext is assumed to derive from
        /// PluginViewModelBase. Returns null for a form id that was never cached, and ViewModel
        /// then stays as it was.
        /// </summary>
        protected virtual UserControl CreateViewByFormId(FormId lmtFormId, string[] fields)
        {
            // Look up a UserControl matching the form id
            if (testCache.TryGetValue(lmtFormId, out Type formType))
            {
                UserControl view = (UserControl)Activator.CreateInstance(formType);
                if (this.ViewModel != null)
                {
                    this.ViewModel.HidePreconditions -= ViewModel_HidePreconditions;
                }

                this.ViewModel = view.DataContext as PluginViewModelBase;
                this.ViewModel.Module = Module;

                // Subscribe to event.
                this.ViewModel.HidePreconditions += ViewModel_HidePreconditions;

                return view;
            }

            return null;
        }

        /// <summary>
        /// Once the test view model asks to hide the preconditions, the range event no longer
        /// switches screens.
        /// </summary>
        private void ViewModel_HidePreconditions(object sender, EventArgs e)
        {
            if (PreconditionViewModel != null)
            {
                // Unsubscribe from event.
                PreconditionViewModel.PreconditionsOutOfRangeChanged -= this.PreconditionViewModel_PreconditionStatusChanged;
                // Drops only the datapoints used by the precondition view and not by the test view
                // model. For example, with preconditions on {RpmEngine, VehicleSpeed} and a test
                // on {RpmEngine}, only VehicleSpeed is unsubscribed, so the test keeps its
                // RpmEngine updates.
                List<IXvdsDatapoint> orphanedSubscriptions = (PreconditionViewModel.DatapointsSubscribed.Except(this.ViewModel.DatapointsSubscribed)).ToList();
                if (orphanedSubscriptions.Any())
                {
                    Module.UnsubscribeDatapoints(orphanedSubscriptions);
                }
            }
        }

        /// <summary>
        /// Cleanups the preconditions.
        /// </summary>
        protected void CleanupPreconditions()
        {
            // Because the field is static, clearing it also removes the shared precondition view
            // model for every other plugin instance.
            if (PreconditionViewModel != null)
            {
                PreconditionViewModel.PreconditionsOutOfRangeChanged -= PreconditionViewModel_PreconditionStatusChanged;
                PreconditionViewModel.Cleanup();
                PreconditionViewModel = null;
            }
        }

        #region IDisposable Interface

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is the standard dispose pattern; Dispose(bool) does all the
            // work.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Releases the test view model first, then the precondition view model and the test's
        /// preconditions; with disposing false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ViewModel != null)
                {
                    ViewModel.Cleanup();
                    ViewModel = null;
                }

                CleanupPreconditions();
                preconditions.Clear();
            }
        }
    }
}
