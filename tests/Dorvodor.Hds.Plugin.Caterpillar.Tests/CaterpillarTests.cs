using System.Linq;
using Dorvodor.Hds.Plugin.Caterpillar.ViewModel;
using Xunit;

namespace Dorvodor.Hds.Plugin.Caterpillar.Tests
{
    // Most Caterpillar screens hold WPF visibility, brush or message box types in their view models,
    // which do not load under Mono; these tests drive the ones that do by the vehicle's messages.
    public class CaterpillarTests
    {
        public CaterpillarTests() => Ui.Init();

        static string[] M(string text) => text.Split('§');

        [Fact]
        public void Injection_actuation_pressure_steps_up_and_down_once_the_last_key_is_taken()
        {
            var car = new Vehicle();
            var vm = new InjectorActuatorPressureViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§203§9§10§11§12§13§0§a§b§c§d§e"));
            Assert.Equal(new[] { "Datapoint 10", "Datapoint 11", "Datapoint 12", "Datapoint 13" }, vm.ParameterList.Datapoints.Select(d => d.Description));
            Assert.Equal(new uint[] { 10, 11, 12, 13 }, ((System.Collections.Generic.IEnumerable<Xvds.IXvdsDatapoint>)Ui.Datapoints.Last("SubscribeDatapoints")[1]).Select(d => d.Id)); // the engine's values asked for
            vm.StepUpCommand.Execute(null);
            Assert.False(vm.StepUpEnabled || vm.StepDownEnabled);
            vm.ParseMessage(M("206"));
            Assert.True(vm.StepUpEnabled && vm.StepDownEnabled);
            vm.StepDownCommand.Execute(null);

            Assert.Equal(new[] { "207§1§", "207§2§" }, car.Replies);
        }

        [Fact]
        public void Injection_actuation_pressure_at_its_maximum_leaves_only_the_step_down()
        {
            var car = new Vehicle();
            var vm = new InjectorActuatorPressureViewModel { Module = car.Module.Object };
            vm.ParseMessage(M("201§203§9§10§11§12§13§0§a§b§c§d§e"));
            vm.StepUpCommand.Execute(null);
            vm.ParseMessage(M("206§3"));

            Assert.Equal((false, true), (vm.StepUpEnabled, vm.StepDownEnabled));
        }

        [Fact]
        public void Multi_function_io_shows_the_value_and_its_tattletale_until_the_test_completes()
        {
            var car = new Vehicle();
            car.Dp(9, "Output 3", ""); car.Dp(10, "Set");
            // Internal to the plugin: reached as the plugin's view reaches it.
            var vm = Create("MFIOViewModel");
            vm.Module = car.Module.Object;
            vm.ParseMessage(M("201§2§9§1§10§1§Close"));
            Assert.Equal(("Output 3", "Datapoint 10", "Set", "Close"), (vm.ProgressText, (string)Get(vm, "TattleTaleText"), (string)Get(vm, "TattleTaleValue"), vm.QuitText));
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("206§0§False"));

            Assert.False(vm.StartTestEnabled);
        }

        static Base.ViewModel.PluginViewModelBase Create(string name) => (Base.ViewModel.PluginViewModelBase)System.Activator.CreateInstance(typeof(InjectorActuatorPressureViewModel).Assembly.GetType("Dorvodor.Hds.Plugin.Caterpillar.ViewModel." + name));

        static object Get(object vm, string name) => vm.GetType().GetProperty(name).GetValue(vm);

        static VehicleHistory.Data.VehicleHistoryTestResult LastResult => (VehicleHistory.Data.VehicleHistoryTestResult)Ui.History.Calls.Last(c => c.Name == "AddTestResult").Args[0];

        [Fact]
        public void Unprogrammed_parameters_list_known_and_unknown_parameters_until_the_vehicle_removes_them()
        {
            var car = new Vehicle();
            car.Dp(21, "5", "rpm");
            var vm = Create("ListViewModel");
            vm.Module = car.Module.Object;
            vm.ParseMessage(M("201§0§9§1§Are you sure?§None"));
            vm.ParseMessage(M("206§1§x§1§21"));
            vm.ParseMessage(M("206§1§x§1§251658241§Unknown parameter"));
            var parameters = (System.Collections.Generic.IEnumerable<object>)Get(vm, "Parameters");
            Assert.Equal(new[] { "Datapoint 21 5 rpm False", "Unknown parameter  True" }, parameters.Select(p => Get(p, "Description") + " " + Get(p, "Value") + " " + Get(p, "IsUnknownParameter")));
            vm.ParseMessage(M("110§a§b§c§21"));
            vm.QuitTestCommand.Execute(null);

            Assert.Equal(("Datapoint 9", "None", true, true), ((string)Get(vm, "Title"), (string)Get(vm, "EmptyText"), (bool)Get(vm, "Focusable"), (bool)Get(vm, "ShowParameters")));
            Assert.Equal(new[] { "Unknown parameter" }, parameters.Select(p => Get(p, "Description")));
            Assert.Equal(Base.Properties.Resources.TestCompleted + " " + System.Environment.NewLine + Base.Properties.Resources.TestCompleted + " " + System.Environment.NewLine, LastResult.ResultDescription);
        }
    }
}
