using System;
using System.Linq;
using Dorvodor.Hds.Plugin.Ralvomex.Properties;
using Dorvodor.Hds.Plugin.Ralvomex.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;

namespace Dorvodor.Hds.Plugin.Ralvomex.Tests
{
    public class RalvomexTests
    {
        public RalvomexTests() => Ui.Init();

        static string[] M(string text) => text.Split('§');

        static string LastResult => ((VehicleHistoryTestResult)Ui.History.Calls.Last(c => c.Name == "AddTestResult").Args[0]).ResultDescription;

        [Fact]
        public void Outputs_test_enables_disables_and_stops_a_digital_output()
        {
            var car = new Vehicle();
            car.Category(5, 30);
            var vm = new OutputsTestViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("201§668§8§12§5"));
            vm.EnableCommand.Execute(null);
            vm.ParseMessage(M("206"));
            Assert.True(vm.OutputActive);
            vm.DisableCommand.Execute(null);
            vm.ParseMessage(M("206"));
            Assert.False(vm.OutputActive);
            vm.StopTestCommand.Execute(null);
            vm.ParseMessage(M("206"));
            vm.Cleanup();

            Assert.True(vm.IsEnumeratedTest && !vm.OutputActive);
            Assert.Equal(new[] { "207§30§1", "207§30§0", "215§30" }, car.Replies.Take(3));
            Assert.Equal(Resources.OutputsRunStatement + Environment.NewLine + "Datapoint 30 - " + Base.Properties.Resources.Enable
                + Environment.NewLine + "Datapoint 30 - " + Base.Properties.Resources.Disable, LastResult);
        }

        [Fact]
        public void Fuel_system_integrity_times_the_rail_pressure_drop_from_high_to_low_end()
        {
            var car = new Vehicle();
            var vm = new FuelSystemIntegrityViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§696§9§0§37"));
            vm.StartTestCommand.Execute(null);
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("208§x§103§4"));
            car.Dp(115, "2500", "psi");
            car.Datapoints[115].Props["MaximumValue"] = "2000";
            car.Datapoints[115].Props["MinimumValue"] = "500";
            vm.ParseMessage(M("206§x§115§20§35§"));
            Assert.Equal("Waiting to reach High end Rail Pressure: 2000 psi", vm.ProgressText);
            car.Receive(115, "2000");
            Assert.False(vm.ShowMinFuelTemp);
            car.Receive(115, "1990");
            Assert.Equal("Waiting for Low end Rail Pressure: 500 psi", vm.ProgressText);
            Ui.Flag(() => vm.TestAcceptingInput = false);
            car.Receive(115, "480");

            Assert.Equal("Low end Rail Pressure reached", vm.ProgressText);
            Assert.True(vm.ShowMinFuelTemp && vm.ShowMaxFuelTemp && vm.ShowElapsedLeakTime && vm.StopTestVisible);
            Assert.Equal(("20 ", "35 "), (vm.MinimumFuelTemperature, vm.MaximumFuelTemperature));
            Assert.Equal(new[] { "207§0", "0", "215" }, car.Replies);
        }

        [Fact]
        public void Injector_codes_are_read_validated_written_and_the_learned_values_reset()
        {
            var car = new Vehicle();
            car.Dp(51, "1.5", "%");
            car.Dp(52, "-0.5", "%");
            car.Category(3, 51, 52);
            var vm = new InjectorCodesViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§699§9§2§4"));
            vm.ParseMessage(M("206§0§AB12§206§1§CD34§240§3"));
            Assert.True(vm.WriteEnabled && vm.ShowIsc);
            Assert.Equal(new[] { "1.5 %", "-0.5 %" }, vm.InjectorCodes.Select(c => c.Isc));

            vm.InjectorCodes[1].InjectorCode = "EF5";
            vm.TextValidateCommand.Execute(vm.InjectorCodes[1]);
            vm.InjectorCodes[1].InjectorCode = "EF56";
            vm.TextValidateCommand.Execute(vm.InjectorCodes[1]);
            vm.ParseMessage(M("217"));
            Assert.Equal((Resources.Invalid, false), (vm.InjectorCodes[1].Status, vm.WriteEnabled));
            vm.TextValidateCommand.Execute(vm.InjectorCodes[1]);
            vm.ParseMessage(M("206"));
            vm.WriteCommand.Execute(null);
            vm.ParseMessage(M("206§0§217§1"));
            vm.StartTestCommand.Execute(null);
            vm.ParseMessage(M("206"));
            vm.Cleanup();

            Assert.Equal(new[] { "251", "0", "250§EF56", "250§EF56", "252§AB12;EF56", "0", "253" }, car.Replies.Take(7));
            Assert.Equal(new[] { Resources.WriteSucceeded, Resources.WriteFailed }, vm.InjectorCodes.Select(c => c.Status));
            Assert.Contains(Resources.WriteFailed + " - Injector 2", LastResult);
        }
    }
}
