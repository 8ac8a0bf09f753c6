using System.Linq;
using System.Threading;
using Dorvodor.Hds.Plugin.Torronix.ViewModel;
using Xunit;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Torronix.Tests
{
    public class ScreenTests
    {
        readonly Vehicle car = new Vehicle();

        public ScreenTests() => Ui.Init();

        [Fact]
        public void Dpf_regeneration_shows_the_modules_progress_and_failure()
        {
            car.Dp(5);
            var vm = new DpfRegenTestViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.QuitTestEnabled = true);
            vm.ParseMessage("206§0§3§Regeneration in progress".Split('§'));
            Assert.Equal(("Regeneration in progress", ""), (vm.ProgressText, car.Replies.Last()));

            Ui.Flag(() => vm.StartTestEnabled = true);
            vm.ParseMessage("217§0§5§Exhaust too cold".Split('§'));
            Assert.Equal("Exhaust too cold", vm.ProgressText);
        }

        [Fact]
        public void Dpf_regeneration_takes_its_execution_status_out_of_the_parameters_it_lists()
        {
            car.Dp(5); car.Dp(12); car.Category(4, 11, 12);
            car.Datapoints[12].Props["LongDescription"] = "DPF Regeneration Execution Status";
            var vm = new DpfRegenTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§4§0".Split('§'));
            Assert.Equal(new uint[] { 11 }, vm.DpfRegenParameterList.Parameters.Select(p => p.Datapoint.Id));
        }

        [Fact]
        public void Fuel_pressure_monitor_graphs_and_records_its_datapoints_until_the_module_ends_it()
        {
            car.Dp(5); car.Dp(11); car.Dp(12);
            var vm = new MonitorTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§21§11§12".Split('§'));
            Assert.Equal(new uint[] { 11, 12 }, vm.PluginLiveGraphViewModel.DataSeries.Select(d => d.Datapoint.Id));
            Assert.True(vm.TestActive);

            Ui.Flag(() => vm.TestAcceptingInput = true);
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage("206§0§1§Fuel pressure in range".Split('§'));
            Assert.Equal("Fuel pressure in range", vm.ProgressText);
            Assert.False(vm.TestActive);
        }

        [Fact]
        public void Oil_pressure_monitor_graphs_its_category_and_tells_the_module_to_crank()
        {
            car.Dp(5); car.Category(4, 11, 12);
            var vm = new MonitorTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§23§4".Split('§'));
            Assert.Equal(new uint[] { 12, 11 }, vm.PluginLiveGraphViewModel.DataSeries.Select(d => d.Datapoint.Id));
            Assert.False(vm.TestActive);

            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Flag(() => vm.AbortTestVisible = true);
            Ui.Flag(() => vm.StartTestEnabled = false);
            Ui.Call(vm, "OnStart");
            Assert.Equal(("207§0", Properties.Resources.CrankUntilTimerReachesZero, true), (car.Replies.Last(), vm.ProgressText, vm.TestActive));
        }

        [Fact]
        public void Boost_monitor_plots_boost_against_rising_engine_speed_only()
        {
            car.Dp(5); car.Dp(11); car.Dp(12);
            var vm = new MonitorTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§13§11§12".Split('§'));
            Ui.Call(vm, "OnStart");
            car.Receive(11, "20"); car.Receive(12, "1200");
            car.Receive(11, "25"); car.Receive(12, "1150"); car.Receive(12, "2000");
            Assert.Equal(new[] { 1200.0 }, vm.CustomGraphModel.DataSeries.XValues);
            Assert.Equal(new[] { 20.0 }, vm.CustomGraphModel.DataSeries.YValues);
        }

        [Fact]
        public void Vgt_test_sends_the_button_pressed_and_frees_the_buttons_when_done()
        {
            car.Dp(5);
            var vm = new TorronixVgtTestsViewModel { Module = car.Module.Object };
            Buttons(vm, true, true, true, true);
            vm.ParseMessage("201§x§5§0§1".Split('§'));
            Ui.Flag(() => vm.QuitTestEnabled = false);
            Buttons(vm, false, false, true, false);
            vm.OnButton3Click();
            Assert.Equal("207§3", car.Replies.Last());

            Ui.Flag(() => vm.QuitTestEnabled = true);
            Buttons(vm, true, true, true, true);
            vm.ParseMessage("206§0§1".Split('§'));
            Assert.Equal("", car.Replies.Last());
        }

        /// <summary>Sets the buttons' flags as the view finds them (each tells WPF's command manager).</summary>
        static void Buttons(TorronixVgtTestsViewModel vm, bool b1, bool b2, bool b3, bool b4)
        {
            Ui.Flag(() => vm.IsButton1Enabled = b1);
            Ui.Flag(() => vm.IsButton2Enabled = b2);
            Ui.Flag(() => vm.IsButton3Enabled = b3);
            Ui.Flag(() => vm.IsButton4Enabled = b4);
        }

        [Fact]
        public void Aft_logged_data_fills_each_table_from_its_own_category()
        {
            car.Dp(5);
            for (int c = 1; c <= 6; c++) car.Category(c, (uint)(10 + c));
            var vm = new TorronixAFTSystemLoggedDataViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§50§5§1§2§3§4§5§6".Split('§'));

            Assert.Equal(new uint[] { 11 }, vm.CurrentLoggedDataTableViewModel.DatapointList.Datapoints.Select(d => d.Datapoint.Id));
            Assert.Equal(new uint[] { 16 }, vm.DPFPressureRegionsTableViewModel.DatapointList.Datapoints.Select(d => d.Datapoint.Id));
        }

        [Fact]
        public void Clutch_cylinder_engages_the_chosen_cylinder_and_reports_the_result()
        {
            car.Dp(5);
            var vm = new TorronixClutchCylinderViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("201§x§5§0§7§2§Clutch§0§EPS§1".Split('§'));
            Assert.Equal(new[] { "Clutch", "EPS" }, vm.AvailableTests.Select(t => t.Value));

            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnEngage");
            Assert.Equal("207§0§0§", car.Replies.Last());
            Assert.False(vm.EngageEnabled);

            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage(new[] { "206" });
            Assert.Equal(BaseResources.TestCompleted, vm.ProgressText);
            Assert.True(vm.EngageEnabled && vm.DisengageEnabled);
        }

        [Fact]
        public void Procedural_test_shows_the_modules_steps_and_answers_them()
        {
            car.Dp(5);
            var vm = new TorronixProceduralTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§1".Split('§'));

            Ui.Flag(() => vm.QuitTestEnabled = true);
            vm.ParseMessage("206§0§1§Open the drain valve".Split('§'));
            Assert.Equal(("Open the drain valve", ""), (vm.ProgressText, car.Replies.Last()));

            vm.ParseMessage("103§Wait".Split('§'));
            Assert.Equal("Wait", vm.ProgressText);
        }

        [Fact]
        public void Piston_cooling_keeps_its_clock_running_after_the_run_succeeds()
        {
            car.Dp(5);
            var vm = new TorronixProceduralTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§29".Split('§'));

            Ui.Flag(() => vm.QuitTestEnabled = true);
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage("206§0§0".Split('§'));
            Assert.True(SpinWait.SpinUntil(() => vm.TimerValue == "00:00:02", 4000), vm.TimerValue);
            Ui.Call(vm, "OnQuit");
        }

        [Fact]
        public void Transmission_install_remove_offers_the_tests_and_follows_the_modules_labels()
        {
            car.Dp(5);
            var vm = new TorronixTransInstallRemoveTestViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("201§x§5§0§80§2§Install§1§Remove§2§0".Split('§'));
            Assert.Equal(new[] { "Install", "Remove" }, vm.AvailableTests.Select(t => t.Value));

            vm.ParseMessage("208§105§Stop".Split('§'));
            vm.ParseMessage("206§0".Split('§'));
            Assert.Equal(("Stop", BaseResources.TestCompleted), (vm.StartText, vm.ProgressText));
        }
    }
}
