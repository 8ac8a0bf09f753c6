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
            vm.StepUpCommand.Execute(null);
            Assert.False(vm.StepUpEnabled || vm.StepDownEnabled);
            vm.ParseMessage(M("206"));
            Assert.True(vm.StepUpEnabled && vm.StepDownEnabled);
            vm.StepDownCommand.Execute(null);

            Assert.Equal(new[] { "207§1§", "207§2§" }, car.Replies);
        }

        [Fact]
        public void Multi_function_io_shows_the_value_and_its_tattletale_until_the_test_completes()
        {
            var car = new Vehicle();
            car.Dp(9, "Output 3", ""); car.Dp(10, "Set");
            // Internal to the plugin: reached as the plugin's view reaches it.
            var vm = (Base.ViewModel.PluginViewModelBase)System.Activator.CreateInstance(typeof(Caterpillar).Assembly.GetType("Dorvodor.Hds.Plugin.Caterpillar.ViewModel.MFIOViewModel"));
            vm.Module = car.Module.Object;
            object Get(string name) => vm.GetType().GetProperty(name).GetValue(vm);
            vm.ParseMessage(M("201§2§9§1§10§1§Close"));
            Assert.Equal(("Output 3", "Datapoint 10", "Set", "Close"), (vm.ProgressText, (string)Get("TattleTaleText"), (string)Get("TattleTaleValue"), vm.QuitText));
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage(M("206§0§False"));

            Assert.False(vm.StartTestEnabled);
        }
    }
}
