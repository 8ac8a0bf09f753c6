using System;
using System.Linq;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Ddec.Properties;
using Dorvodor.Hds.Plugin.Ddec.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;

namespace Dorvodor.Hds.Plugin.Ddec.Tests
{
    public class DdecTests
    {
        public DdecTests() => Ui.Init();

        static string[] M(string text) => text.Split('§');

        static string LastResult => ((VehicleHistoryTestResult)Ui.History.Calls.Last(c => c.Name == "AddTestResult").Args[0]).ResultDescription;

        static Vehicle PinsAndStates(int pinCategory, int stateCategory, string pin2)
        {
            var car = new Vehicle();
            car.Dp(60, "Fan Control"); car.Dp(61, pin2); car.Dp(70, "Off"); car.Dp(71, "Off");
            car.Category(pinCategory, 60, 61);
            car.Category(stateCategory, 70, 71);
            return car;
        }

        // Start checks the value with a method that also holds a WPF message box, which does not load
        // under Mono: the tests drive these screens by the vehicle's messages only.
        [Fact]
        public void Analog_output_test_shows_the_chosen_output_function_and_its_live_value()
        {
            var car = PinsAndStates(5, 4, "NA");
            var vm = new AnalogTestViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§118§9§x§4§5"));
            Assert.Equal(("Fan Control", "0 - 100", true), (vm.Function, vm.Range, vm.AllowUserInput));
            Assert.Equal(new[] { "Datapoint 60 - Fan Control", "Datapoint 61 - NA" }, vm.Enumerations.Select(e => e.Value));
            car.Receive(70, "40");
            Assert.Equal("40", vm.ActualValue);
            Ui.Flag(() => vm.SelectedItemIndex = 1);

            Assert.Equal(("NA", false), (vm.Function, vm.AllowUserInput));
        }

        [Fact]
        public void Analog_output_test_limits_glow_plug_control_to_25()
        {
            var vm = new AnalogTestViewModel { Module = PinsAndStates(5, 4, "Glow Plug Control").Module.Object };
            vm.ParseMessage(M("201§118§9§x§4§5"));
            Ui.Flag(() => vm.SelectedItemIndex = 1);

            Assert.Equal(("Glow Plug Control", "0 - 25"), (vm.Function, vm.Range));
        }

        [Fact]
        public void Digital_output_test_offers_on_and_off_for_a_ddec5_output_and_shows_the_result()
        {
            var car = PinsAndStates(135, 136, "Ignition Relay");
            var vm = new DigitalInputOutputTestViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("201§116§9§116"));
            Assert.Equal((Resources.On, Resources.Off, "Off"), (vm.OpenText, vm.GroundText, vm.ActualValue));
            Ui.Flag(() => vm.GroundChecked = true);
            Assert.False(vm.StartTestEnabled);
            vm.GroundChecked = false;
            Ui.Flag(() => vm.OpenChecked = true);
            Assert.True(vm.StartTestEnabled);
            vm.ParseMessage(M("206§Output switched"));

            Assert.Equal(("Output switched", "On"), (vm.ProgressText, vm.ActualValue));
        }

        [Fact]
        public void Plv_reset_shows_the_open_counter_live_and_the_completion()
        {
            var car = new Vehicle();
            car.Dp(77, "12");
            var vm = (PluginViewModelBase)Activator.CreateInstance(typeof(AnalogTestViewModel).Assembly.GetType("Dorvodor.Hds.Plugin.Ddec.ViewModel.EGRValveTestViewModel"));
            vm.Module = car.Module.Object;
            vm.ParseMessage(M("201§693§9§77"));
            Assert.Equal(new uint[] { 77 }, ((System.Collections.Generic.IEnumerable<Xvds.IXvdsDatapoint>)Ui.Datapoints.Last("SubscribeDatapoints")[1]).Select(d => d.Id)); // the engine's value asked for
            Assert.Equal((Resources.PlvOpenCounter + "12", Resources.ResetLearnedData), (vm.ProgressText, vm.StartText));
            car.Receive(77, "0");
            Assert.Equal(Resources.PlvOpenCounter + "120", vm.ProgressText);
            vm.ParseMessage(M("206§0"));

            Assert.Equal(Resources.TestCompleteSucessfully, vm.ProgressText);
        }

        [Fact]
        public void Vss_calibration_writes_the_chosen_value_and_records_the_change()
        {
            var car = new Vehicle();
            var vm = new VssEnumCalibrationViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§117§9§Yes§2§No§0§Yes§1"));
            vm.SelectedItem = vm.Selections[0];
            vm.StartTestCommand.Execute(null);
            vm.ParseMessage(M("206"));

            Assert.Equal("1§9§0§", car.Replies.First());
            var change = (VehicleHistoryChangeParameter)Ui.HistoryService.Calls.Last(c => c.Name == "AddChangeParameter").Args[0];
            Assert.Equal(("Datapoint 9", "Yes", "No"), (change.Description, change.EnglishOldValue, change.EnglishNewValue));
        }
    }
}
