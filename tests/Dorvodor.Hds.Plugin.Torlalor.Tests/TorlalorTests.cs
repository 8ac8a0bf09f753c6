using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torlalor.Properties;
using Dorvodor.Hds.Plugin.Torlalor.ViewModel;
using Dorvodor.VehicleHistory.Data;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Dorvodor.Hds.Plugin.Torlalor.Tests
{
    public class TorlalorTests
    {
        public TorlalorTests() => Ui.Init();

        static string[] M(string text) => text.Split('§');

        // The AFT/SCR and calibration view models are internal to the plugin: these reach them as the plugin's views do.
        static PluginViewModelBase Create(string name) => (PluginViewModelBase)Activator.CreateInstance(typeof(EngineAbuseHistoryViewModel).Assembly.GetType("Dorvodor.Hds.Plugin.Torlalor.ViewModel." + name));

        static object Get(object vm, string name) => vm.GetType().GetProperty(name).GetValue(vm);

        [Fact]
        public void Aft_scr_test_shows_the_troubleshooting_tips_for_the_current_status()
        {
            var car = new Vehicle();
            car.Dp(80, "Inactive");
            car.Datapoints[80].Props["LongDescription"] = "SCR Test Status";
            car.Category(6, 81, 80);
            var folder = Path.Combine(Path.GetTempPath(), "torlalor-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "OEM", "CC000000", "TroubleShootingTips"));
            File.WriteAllText(Path.Combine(folder, "OEM", "CC000000", "TroubleShootingTips", "Troubleshoot_AFT_SCR_System_Test.html"),
                "<html><body id=\"Inactive\"><p>Check the DEF level.</p></body></html>");
            HtmlMessage shown = null;
            Messenger.Default.Register<HtmlMessage>(this, m => shown = m);
            var vm = Create("AftScrSystemViewModel");
            vm.Module = car.Module.Object;
            vm.ParseMessage(M("201§22§9§6§0§0§0"));
            Assert.Equal(new uint[] { 81, 80 }, ((System.Collections.Generic.IEnumerable<Xvds.IXvdsDatapoint>)Ui.Datapoints.Last("SubscribeDatapoints")[1]).Select(d => d.Id)); // the engine's values asked for
            var previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try { ((ICommand)Get(vm, "HyperLinkCommand")).Execute(null); }
            finally { Environment.CurrentDirectory = previous; Messenger.Default.Unregister(this); }

            Assert.Equal(new[] { "Datapoint 81" }, vm.ParameterList.Datapoints.Select(d => d.Description));
            Assert.Equal(Base.Properties.Resources.Start, vm.StartText);
            Assert.Equal(Resources.TroubleShootingTips, shown.Title);
            Assert.Contains("Check the DEF level.", shown.Html);
        }

        [Fact]
        public void Engine_abuse_history_lists_each_category_with_its_severity_times_and_thresholds()
        {
            var car = new Vehicle();
            car.Dp(31, "2", "h"); car.Dp(32, "250", "F");
            car.Category(21, 31, 32);
            car.Category(22);
            var vm = new EngineAbuseHistoryViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§1003§9§x§2§21§22§99"));

            Assert.Equal(new[] { "Category 21", "Category 22" }, vm.AbuseRecordLists.Select(r => r.Header));
            Assert.Equal(("2 h", "F"), (vm.AbuseRecordLists[0].Severity1Time.ValueWithUnit, vm.AbuseRecordLists[0].SeverityUnits));
            Assert.Equal("Datapoint 99", vm.EngineHours.Description);
            Assert.Equal("Datapoint 9", ((VehicleHistoryTestResult)Ui.History.Calls.Last(c => c.Name == "AddTestResult").Args[0]).TestDescription);
        }

        [Fact]
        public void Engine_abuse_history_shows_severity_2_of_a_category_without_severity_3()
        {
            var car = new Vehicle();
            car.Dp(33, "3", "h");
            car.Category(23, 31, 32, 33, 34);
            var vm = new EngineAbuseHistoryViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§1003§9§x§1§23"));

            var record = vm.AbuseRecordLists.Single();
            Assert.Equal(("3 h", true, false), (record.Severity2Time.ValueWithUnit, record.Severity2ThresholdAvailable, record.Severity3ThresholdAvailable));
        }

        [Fact]
        public void Fuel_injector_performance_lays_out_the_testpoints_per_injector_and_follows_the_routine()
        {
            var car = new Vehicle();
            var names = new[] { "Test point count", "Injector count", "Test point 1 Inj 1", "Test point 1 Inj 2", "Test point 2 Inj 1", "Test point 2 Inj 2" };
            for (uint id = 41; id <= 46; id++)
            {
                car.Dp(id, id < 43 ? "2" : (id * 10).ToString(), "mg");
                car.Datapoints[id].Props["LongDescription"] = names[id - 41];
                car.Datapoints[id].Props["IsValidValue"] = true;
            }
            car.Category(40, 41, 42, 43, 44, 45, 46);
            var vm = new FuelInjectorPerformanceViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§1002§9§0§40"));
            Assert.Equal(new[] { Resources.Injector + " 1", Resources.Injector + " 2" }, vm.InjectorHeaders);
            Assert.Equal(new[] { "430 mg 440 mg", "450 mg 460 mg" }, vm.FuelInjectorRecordModels.Select(r => string.Join(" ", r.DatapointModels.Select(d => d.ValueWithUnit))));
            vm.ParseMessage(M("206"));
            Assert.True(vm.TestActive);
            vm.ParseMessage(M("217"));

            Assert.Equal((Resources.RoutineFailedStart, false), (vm.ProgressText, vm.TestActive));
        }

        [Fact]
        public void Control_air_procedure_completes_when_its_status_falls_back_to_inactive()
        {
            var car = new Vehicle();
            car.Dp(90, "Inactive");
            car.Datapoints[90].Props["LongDescription"] = "Control Air Status";
            car.Category(7, 90);
            var vm = new TorlalorProceduralTestViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§1000§9§7§56"));
            vm.ParseMessage(M("103§Open the air valve"));
            Assert.Equal("Open the air valve", vm.ProgressText);
            car.Receive(90, Base.Properties.Resources.Active);
            car.Receive(90, Base.Properties.Resources.Inactive);
            Assert.Equal("Datapoint 9 " + Base.Properties.Resources.TestCompleted, vm.ProgressText);
            vm.ParseMessage(M("202"));

            Assert.Equal(90u, vm.ResultDp.Id);
            Assert.Equal(new[] { "202" }, car.Replies);
        }

        [Fact]
        public void Engine_state_monitor_shows_the_engine_state_in_words_while_a_lift_pump_success_leaves_start_on()
        {
            var car = new Vehicle();
            car.Dp(91, "Cruise Control");
            car.Category(8, 91);
            var monitor = new TorlalorProceduralTestViewModel { Module = car.Module.Object };
            Ui.Flag(() => monitor.StartTestEnabled = false);
            monitor.ParseMessage(M("201§x§9§8§3"));
            Assert.Equal(Resources.CruiseControl, monitor.ProgressText);
            car.Receive(91, "Engine Stop");
            Assert.Equal(Resources.EngineStop, monitor.ProgressText);
            monitor.QuitTestCommand.Execute(null);
            Assert.Equal("Datapoint 9", ((VehicleHistoryTestResult)Ui.History.Calls.Last(c => c.Name == "AddTestResult").Args[0]).TestDescription);

            var liftPump = new TorlalorProceduralTestViewModel { Module = car.Module.Object };
            liftPump.ParseMessage(M("201§x§9§8§38"));
            liftPump.ParseMessage(M("206§x§x§Pump ran"));
            Assert.Equal(("Pump ran", true), (liftPump.ProgressText, liftPump.StartTestEnabled));
        }

        [Fact]
        public void Fuel_injector_reset_marks_the_selected_injectors_by_the_reply()
        {
            var car = new Vehicle();
            var vm = new FuelInjectorResetViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("201§1004§9§x§3"));
            vm.Injectors[0].Selected = vm.Injectors[2].Selected = true;
            vm.ParseMessage(M("206"));

            Assert.Equal(new[] { Resources.ResetWasSuccessful, null, Resources.ResetWasSuccessful }, vm.Injectors.Select(i => i.ProgressText));
            Assert.True(vm.Injectors.All(i => !i.Selected));
            Assert.Equal(Resources.OperationCompleted, vm.ProgressText);
        }

        [Fact]
        public void Injector_code_calibration_writes_a_nine_character_code_and_records_the_change()
        {
            var car = new Vehicle();
            car.Dp(9, "OLDCODE01");
            car.Datapoints[9].Props["LongDescription"] = "Injector 3 Code";
            var vm = Create("TorlalorInjectorCalibrationViewModel");
            vm.Module = car.Module.Object;
            var newValue = vm.GetType().GetProperty("NewValue");
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("201§1005§9§0§10§9"));
            newValue.SetValue(vm, "ABC");
            Assert.False(vm.StartTestEnabled);
            Ui.Flag(() => newValue.SetValue(vm, "ABC123XYZ"));
            vm.StartTestCommand.Execute(null);
            Ui.Flag(() => vm.StartTestEnabled = false);
            Ui.Flag(() => vm.QuitTestEnabled = false);
            vm.ParseMessage(M("206"));

            Assert.Equal(((object)"OLDCODE01", (object)9), (Get(vm, "CurrentValue"), Get(vm, "CharacterLimit")));
            Assert.Equal("201§3§ABC123XYZ§", car.Replies.First());
            var change = (VehicleHistoryChangeParameter)Ui.History.Calls.Last(c => c.Name == "AddChangeParameter").Args[0];
            Assert.Equal(("OLDCODE01", "ABC123XYZ"), (change.EnglishOldValue, change.EnglishNewValue));
        }
    }
}
