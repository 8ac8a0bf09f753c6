using System;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.QualaNia.ViewModel;
using Dorvodor.Hds.Plugin.Tests;
using Xunit;

namespace Dorvodor.Hds.Plugin.QualaNia.Tests
{
    public class QualaNiaTests
    {
        public QualaNiaTests() => Services.Start();

        static string[] Message(string text) => text.Split('§');

        [Fact]
        public void Inertia_brake_table_takes_its_headers_widths_and_rows_from_the_vehicle() => Services.OnUiThread(() =>
        {
            var module = new FakeModule();
            var vm = new InertiaBrakeDataTableViewModel { Module = module };
            int rebuilt = 0;
            vm.TableColumnsUpdated += (s, e) => rebuilt++;

            vm.ParseMessage(Message("302§7§3§Speed§Torque§Time"));
            vm.ParseMessage(Message("305§7§3§120§x§80"));
            vm.ParseMessage(Message("303§7§3§40§1200§2.5"));
            vm.ParseMessage(Message("303§7§3§20§900"));

            Assert.True(vm.HasTableData);
            Assert.Equal(new[] { "Speed", "Torque", "Time" }, vm.ColumnHeaders);
            Assert.Equal(new[] { 120, 0, 80 }, vm.ColumnWidths);
            Assert.Equal(2, rebuilt);
            Assert.Equal(new[] { "40", "1200", "2.5" }, vm.Rows[0].Cells);
            Assert.Equal(new[] { "20", "900" }, vm.Rows[1].Cells);

            vm.ParseMessage(Message("304§7"));
            Assert.Empty(vm.Rows);
            Assert.Equal(new[] { "0", "0", "0", "0", "0" }, module.Replies);
        });

        // Under Mono only the steps that leave Start, Quit and input enabled as they are: the base view model
        // announces their changes to WPF's CommandManager through the UI dispatcher, neither of which runs there.
        [Fact]
        public void Procedural_test_starts_counts_down_and_saves_the_completion_for_its_test_id() => Services.OnUiThread(() =>
        {
            var module = new CategoryModule { Categories = { [5] = new uint[] { 11, 12 } } };
            var vm = new InertiaBrakeDataTableViewModel { Module = module };
            vm.ParseMessage(Message($"201§0§100§5§{(int)TestId.RegenerationEnable}"));
            Assert.Equal(new uint[] { 11, 12 }, module.Subscribed.Select(dp => dp.Id));

            vm.StartTestCommand.Execute(null);
            vm.ParseMessage(Message("115§1§90"));
            Assert.True(SpinWait.SpinUntil(() => vm.TimerValue == Resources.TimeRemaining + ": 00:01:29", 3000));
            vm.ParseMessage(Message("103§Holding the brake"));
            Assert.Equal("Holding the brake", vm.ProgressText);

            vm.ParseMessage(Message("206§0§16"));
            Assert.Equal("Datapoint 100 " + Resources.Successful, vm.ProgressText);
            Assert.Equal(new[] { "207§0", "0" }, module.Replies.Take(2));

            vm.Cleanup();
            Assert.Empty(module.Subscribed);
            Assert.Equal("Datapoint 100", Shell.LastTestResult.TestDescription);
            Assert.Equal("Datapoint 100 " + Resources.Successful + Environment.NewLine, Shell.LastTestResult.ResultDescription);
        });
    }
}
