using System;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.RenroZa.ViewModel;
using Dorvodor.Hds.Plugin.Tests;
using Xunit;

namespace Dorvodor.Hds.Plugin.RenroZa.Tests
{
    // Not under Mono: the preconditions (KOEO, KOER, LowIdle, ECTA160, ParkBrakeSet) stand in RenroZa.SetPrecondition, and
    // Mono can't load RenroZa's base PluginBase (TypeLoadException: its field testView is a UserControl of PresentationFramework).
    // The test's completion disables Start: PluginViewModelBase.StartTestEnabled runs DispatcherHelper.CheckBeginInvokeOnUI(
    // () => CommandManager.InvalidateRequerySuggested()), and CommandManager's PresentationCore is missing under Mono.
    public class RenroZaTests
    {
        public RenroZaTests() => Services.Start();

        static string[] Message(string text) => text.Split('§');

        [Fact]
        public void Procedural_test_counts_down_and_shows_its_status_datapoint_while_running()
        {
            var module = new CategoryModule { Categories = { [5] = new uint[] { 11, 101 } } };
            module[101].LongDescription = "Datapoint 100 Status";
            var vm = new ProceduralTestViewModel { Module = module };
            vm.ParseMessage(Message("201§0§100§5§3"));
            vm.StartTestCommand.Execute(null);

            vm.ParseMessage(Message("115§1§90§103§Purging the lines§1§103§Waiting§0"));
            Assert.Equal("Waiting", vm.ProgressText);
            Assert.True(SpinWait.SpinUntil(() => vm.TimerValue == Resources.TimeRemaining + ": 00:01:29", 3000));

            module.Receive(11, "Ignored");
            module.Receive(101, "Purging");
            Assert.Equal("Purging ", vm.ProgressText);
            Assert.Equal(new uint[] { 11, 101 }, module.Subscribed.Select(dp => dp.Id));

            vm.Cleanup();
            Assert.Empty(module.Subscribed);
            Assert.Equal("207§0", module.Replies.First());
            Assert.Equal("Purging the lines" + Environment.NewLine, Shell.LastTestResult.ResultDescription);
        }

        [Fact]
        public void Restarted_count_up_timer_counts_one_second_a_tick_and_stops_at_its_total()
        {
            var vm = new ProceduralTestViewModel { Module = new FakeModule() };
            vm.ParseMessage(Message("115§0§3"));
            vm.ParseMessage(Message("115§0§3"));

            var total = Resources.TimeElapsed + ": 00:00:03";
            Assert.True(SpinWait.SpinUntil(() => vm.TimerValue == total, 5000), vm.TimerValue);
            Thread.Sleep(1500);
            Assert.Equal(total, vm.TimerValue);
        }
    }
}
