using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Cynono.Properties;
using Dorvodor.Hds.Plugin.Cynono.ViewModel;
using Dorvodor.Hds.Plugin.Tests;
using Xunit;

namespace Dorvodor.Hds.Plugin.Cynono.Tests
{
    // Not under Mono (WPF types): the shift adapts monitor (304) builds DialogMessages (PresentationFramework's
    // MessageBoxResult) in ParseMessage, so not even its start message is handled; the reset health monitor (307)
    // creates a GearModel per clutch on its start message, whose BackColor is a PresentationCore Brush; and Start of
    // the Gen5 outputs turns input off, which the base view model announces through Dispatcher.BeginInvoke.
    public class CynonoTests
    {
        public CynonoTests() => Shell.Start();

        static string[] Message(string text) => text.Split('§');

        // The view model is internal to the plugin: its view creates it.
        static PluginViewModelBase NewOutputsGen5(FakeModule module, out Type type)
        {
            type = typeof(IOFunctionsViewModel).Assembly.GetType("Dorvodor.Hds.Plugin.Cynono.ViewModel.OutputsGen5ViewModel");
            var vm = (PluginViewModelBase)Activator.CreateInstance(type);
            vm.Module = module;
            return vm;
        }

        [Fact]
        public void IO_functions_grid_shows_each_function_in_its_columns_and_follows_the_readings()
        {
            var module = new FakeModule();
            var vm = new IOFunctionsViewModel { Module = module };
            vm.ParseMessage(Message("201§303§100§GEN5§1;2;3;4;5;6"));
            module.Receive(4, "Yes");
            vm.QuitTestCommand.Execute(null);

            Assert.Equal(Resources.Description, vm.DescriptionHeader);
            Assert.Equal(new[] { Resources.Enabled, Resources.Available, Resources.State }, vm.InputOutputFunctions.Select(f => f.Header));
            Assert.Equal(new uint[] { 1, 2 }, vm.FunctionDescriptions.Select(f => f.Id));
            Assert.Equal("Yes ", vm.InputOutputFunctions[1].DatapointModels[1].ValueWithUnit);
            Assert.Equal(6, module.Subscribed.Count);
            Assert.Equal("Datapoint 100", Shell.LastTestResult.TestDescription);
        }

        [Fact]
        public void IO_functions_grid_of_a_wtec_transmission_shows_all_four_columns()
        {
            var module = new FakeModule();
            var vm = new IOFunctionsViewModel { Module = module };
            vm.ParseMessage(Message("201§303§100§WTEC§1;2;3;4;5;6;7;8"));

            Assert.Equal(Resources.Wire, vm.DescriptionHeader);
            Assert.Equal(new[] { Resources.Assignment, Resources.Enabled, Resources.Inverted, Resources.Available }, vm.InputOutputFunctions.Select(f => f.Header));
            Assert.Equal(new uint[] { 7, 8 }, vm.InputOutputFunctions[3].DatapointModels.Select(d => d.Id));
        }

        [Fact]
        public void Outputs_gen5_offers_the_known_outputs_and_shows_the_current_status()
        {
            var module = new FakeModule();
            module[21].Value = "130";
            module[22].Value = "999";
            module[31].Value = "Active";
            var vm = NewOutputsGen5(module, out var type);
            vm.ParseMessage(Message("201§306§100§0§0§2§21§22§1§31"));

            var tests = (IEnumerable<EnumItem>)type.GetProperty("AvailableTests").GetValue(vm);
            Assert.Equal(new[] { "130: Datapoint 21" }, tests.Select(t => t.Value));
            Assert.Equal("21", ((EnumItem)type.GetProperty("SelectedTest").GetValue(vm)).Id);
            Assert.Equal(Resources.CurrentStatusOn, vm.ProgressText);
            Assert.Equal(Resources.OffUpperCase, vm.StartText);
        }

        [Fact]
        public void Outputs_gen5_takes_message_108_as_quit_enabled_and_leaves_start_alone()
        {
            var vm = NewOutputsGen5(new FakeModule(), out _);
            // The flag is kept before the base view model's announcement fails under Mono.
            try { vm.ParseMessage(Message("108§0")); } catch (NotImplementedException) { }

            Assert.Equal((true, false), (vm.StartTestEnabled, vm.QuitTestEnabled));
        }

        [Fact]
        public void Outputs_gen5_shows_the_status_of_the_chosen_output_when_an_unknown_one_is_left_out()
        {
            var module = new FakeModule();
            module[21].Value = "999";
            module[22].Value = "130";
            module[23].Value = "104";
            module[31].Value = "Inactive";
            module[32].Value = "Active";
            module[33].Value = "Inactive";
            var vm = NewOutputsGen5(module, out var type);
            vm.ParseMessage(Message("201§306§100§0§0§3§21§22§23§3§31§32§33"));
            Assert.Equal(Resources.CurrentStatusOn, vm.ProgressText);

            var tests = ((IEnumerable<EnumItem>)type.GetProperty("AvailableTests").GetValue(vm)).ToList();
            var selectedTest = type.GetProperty("SelectedTest");
            selectedTest.SetValue(vm, tests.Single(t => t.Id == "23"));
            Assert.Equal(Resources.CurrentStatusOff, vm.ProgressText);
            selectedTest.SetValue(vm, tests.Single(t => t.Id == "22"));
            Assert.Equal(Resources.CurrentStatusOn, vm.ProgressText);
        }
    }
}
