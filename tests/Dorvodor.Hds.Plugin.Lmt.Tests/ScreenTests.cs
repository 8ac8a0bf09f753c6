using System.Linq;
using System.Reflection;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Lmt.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;
using Resources = Dorvodor.Hds.Plugin.Lmt.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Lmt.Tests
{
    public class ScreenTests
    {
        readonly Vehicle car = new Vehicle();

        public ScreenTests() => Ui.Init();

        [Fact]
        public void Ford_self_test_shows_its_progress_and_lists_the_fault_codes_of_a_failed_run()
        {
            car.Dp(5);
            var vm = new FordSelfTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§6".Split('§'));
            Assert.Equal(Resources.StartAndAllowToReachTemp, vm.ProgressText);

            vm.ParseMessage("206§0§7".Split('§'));
            Assert.Equal((Resources.SelfTestInitialized, true, "0"), (vm.ProgressText, vm.AbortTestVisible, car.Replies.Last()));

            Ui.Flag(() => vm.StartTestVisible = true);
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("217§0§1§2§P0101=Mass air flow;P0102=MAF low".Split('§'));
            Assert.Equal(Resources.TestCompleteWithSomeFaults, vm.ProgressText);
            Assert.Equal(new[] { "P0101", "P0102" }, vm.Faults.Select(f => f.Id));
            Assert.True(vm.HasFaults);
            Assert.False(vm.AbortTestVisible);
        }

        [Fact]
        public void Ford_self_test_saves_a_successful_run_in_the_vehicle_history()
        {
            car.Dp(5);
            var vm = new FordSelfTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§6".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");

            Ui.Flag(() => vm.TestAcceptingInput = true);
            Ui.Flag(() => vm.StartTestVisible = true);
            vm.ParseMessage("206§0§0".Split('§'));
            vm.Cleanup();

            var saved = (VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0];
            Assert.Contains(Resources.TestSuccessfulNoFaults, saved.ResultDescription);
        }

        [Fact]
        public void High_pressure_fuel_test_starts_and_runs_until_the_module_reports_back()
        {
            car.Category(3, 100, 101);
            foreach (uint id in new uint[] { 9, 1217, 1277, 54, 58 }) car.Dp(id);
            var vm = new HighPressureFuelSystemTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§0§9§3".Split('§'));

            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            Assert.Equal($"{(int)HighPressureFuelSystemTestCommand.InitiateTest}§", car.Replies.Last());
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage(new[] { "206" });

            Assert.True(vm.TestActive);
            Assert.Equal(Resources.LongTestInProgress, vm.ProgressText);
        }

        [Fact]
        public void Injector_balance_runs_the_chosen_injector_and_asks_to_continue()
        {
            // Its message switch and the injector's selection name WPF types, so under Mono the
            // selection is made on its field and the handlers get the module's messages directly.
            var vm = new InjectorBalanceViewModel { Module = car.Module.Object, Datapoint = car.Dp(5) };
            typeof(InjectorBalanceViewModel.InjectorBalanceModel).GetField("injectorSelected", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm.Injectors[2], true);

            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            Assert.Equal("207§2", car.Replies.Last());

            Ui.Flag(() => vm.TestAcceptingInput = true);
            Ui.Flag(() => vm.StartTestEnabled = false);
            Ui.Call(vm, "HandleUpdateSuccess", new object[] { "206§0§1".Split('§') });
            Assert.Equal((Resources.InjBalString1, "0", true), (vm.ProgressText, car.Replies.Last(), vm.ContinueTestVisible));
        }

        [Fact]
        public void Enumerated_test_with_buttons_sends_the_value_of_the_button_pressed()
        {
            car.Dp(7);
            var vm = new LmtEnumeratedTestWithButtonViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§7§0§x§2§Low idle§11§High idle§12".Split('§'));
            Assert.Equal(new[] { "Low idle", "High idle" }, vm.Buttons.Select(b => b.Description));

            Ui.Call(vm, "SendButtonCommand", 1);
            Assert.Equal("207§7§12", car.Replies.Last());

            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("206§0§0".Split('§'));
            Assert.Equal("High idle -- Done.", vm.ProgressText);
        }

        [Fact]
        public void Visual_dpf_regeneration_follows_the_routines_status_codes()
        {
            var vm = new LmtVisualDpfRegenerationViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.QuitTestEnabled = false);
            vm.ParseMessage("206§0§3".Split('§'));
            Assert.Equal((BaseResources.TestInProgress, "0"), (vm.ProgressText, car.Replies.Last()));

            Ui.Flag(() => vm.QuitTestEnabled = true);
            Ui.Flag(() => vm.TestAcceptingInput = true);
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage("217§0§14".Split('§'));
            Assert.Equal(BaseResources.TestConnectionInterruption, vm.ProgressText);
            Assert.False(vm.StartTestVisible);
        }

        [Fact]
        public void Visual_dpf_regeneration_shows_the_text_of_a_success_without_message_id()
        {
            var vm = new LmtVisualDpfRegenerationViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestVisible = true);
            Ui.Flag(() => vm.QuitTestEnabled = true);
            vm.ParseMessage("206§0§§Soot level reduced".Split('§'));
            Assert.Equal("Soot level reduced", vm.ProgressText);
        }

        [Fact]
        public void Quick_learn_shows_the_modules_prompts_and_button_text()
        {
            car.Dp(5);
            var vm = new QuickLearnTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§1000§Turn the key on".Split('§'));
            Assert.Equal("Turn the key on", vm.ProgressText);

            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("208§Press Start".Split('§'));
            vm.ParseMessage("105§Continue".Split('§'));
            Assert.Equal(("Press Start", "Continue"), (vm.ProgressText, vm.StartText));
        }

        [Fact]
        public void Routine_starts_the_routine_once_the_module_has_listed_its_choices()
        {
            var vm = new RoutineViewModel { Module = car.Module.Object };
            vm.ParseMessage("208§Select an item".Split('§'));
            Assert.Equal("Select an item", vm.ProgressText);
            Assert.Equal("201", car.Replies.Last());
        }
    }
}
