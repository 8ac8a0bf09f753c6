using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Belviria.ViewModel;
using Dorvodor.Hds.Plugin.Tests;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Hds.Plugin.Belviria.Tests
{
    // Under Mono only the steps that leave Start, Quit and input enabled as they are: the base view model
    // announces their changes to WPF's CommandManager through the UI dispatcher, neither of which runs there.
    // So Start, which disables Quit (and begins the recording of the recorded tests), is not run here.
    // Nor the preconditions in Belviria.SetPrecondition: Mono can't load its base PluginBase (TypeLoadException: its
    // field testView is a UserControl of PresentationFramework).
    public class BelviriaTests
    {
        public BelviriaTests() => Services.Start();

        static string[] Message(string text) => text.Split('§');

        [Fact]
        public void Numeric_actuator_test_steps_through_the_ticks_and_saves_the_live_value_at_completion()
        {
            var module = new FakeModule();
            module.Datapoints[100] = new RangedDatapoint(100, "0", "100") { ReferenceUrl = "Tick=25" };
            var vm = new BelviriaNumericTestViewModel { Module = module };
            vm.ParseMessage(Message("201§0§100§0§0§0"));
            Assert.Equal("0.0", vm.EnteredValue);

            vm.EnteredValue = "30";
            vm.IncrementTick.Execute(null);
            Assert.Equal("50.0", vm.EnteredValue);
            vm.DecrementTick.Execute(null);
            Assert.Equal("25.0", vm.EnteredValue);

            module.Receive(100, "48", "%");
            vm.ParseMessage(Message("206§0§16"));
            vm.ParseMessage(Message("217§0"));
            vm.QuitTestCommand.Execute(null);

            Assert.Equal(Resources.TestFailed, vm.ProgressText);
            Assert.Equal(new[] { "204" }, module.Replies);
            Assert.Equal($"{Resources.TestCompleted} {Resources.CurrentValueColon} 48 %{Environment.NewLine}" +
                $"{Resources.TestFailed} {Resources.CurrentValueColon} 48 %{Environment.NewLine}", Shell.LastTestResult.ResultDescription);
        }

        [Fact]
        public void On_off_test_lends_its_datapoints_to_the_recorder_and_saves_the_vehicles_lines_on_quit()
        {
            var module = new CategoryModule { Categories = { [7] = new uint[] { 11, 12 } } };
            var shellDatapoints = new List<IXvdsDatapoint>();
            Services.Recorder.Datapoints = shellDatapoints;
            var vm = new BelviriaProceduralTestViewModel { Module = module };
            vm.ParseMessage(Message("201§0§100§7§0"));
            Assert.Equal(new uint[] { 11, 12 }, Services.Recorder.Datapoints.Select(dp => dp.Id));

            vm.ParseMessage(Message("206§0§10§Pressure held"));
            vm.ParseMessage(Message("206§0§16§ignored"));
            Assert.Equal(Resources.TestCompleted, vm.ProgressText);
            vm.ParseMessage(Message("217§0§5§Valve stuck"));
            Assert.Equal(new uint[] { 11, 12 }, module.Subscribed.Select(dp => dp.Id));
            vm.QuitTestCommand.Execute(null);
            vm.Cleanup();

            Assert.Same(shellDatapoints, Services.Recorder.Datapoints);
            Assert.Empty(module.Subscribed);
            var n = Environment.NewLine;
            Assert.Equal($"Pressure held{n}{Resources.TestCompleted}{n}Valve stuck{n}", Shell.LastTestResult.ResultDescription);
        }

        [Fact]
        public void Numeric_test_closed_before_its_start_message_leaves_the_recorders_list()
        {
            var shellDatapoints = new List<IXvdsDatapoint>();
            Services.Recorder.Datapoints = shellDatapoints;
            var vm = new BelviriaNumericTestViewModel { Module = new FakeModule() };
            vm.Cleanup();

            Assert.Same(shellDatapoints, Services.Recorder.Datapoints);
        }
    }
}
