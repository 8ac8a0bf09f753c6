using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Generic.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;

namespace Dorvodor.Hds.Plugin.Generic.Tests
{
    // Not under Mono: relative compression, whose constructor colours its chart lines with WPF's Colors and
    // the chart stand-in's series keep that Color, both from PresentationCore.
    // Nor the gear command, whose constructor and GearModel.IsGearSelected raise the change of the
    // gears' BackColor, a PresentationCore Brush.
    public class EngineTestTests
    {
        readonly Vehicle car = new Vehicle();

        public EngineTestTests() => Ui.Init();

        [Fact]
        public void Manual_injector_cutout_cuts_the_clicked_injector_once_the_vehicle_confirms()
        {
            car.Dp(1);
            var vm = new InjectorCutoutViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§2§0".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);

            Ui.Call(vm, "InjectorModel_InjectorCutRequested", vm.Injectors[1], 1);
            Ui.Flag(() => vm.ParseMessage(new[] { "206" }));

            Assert.Equal(new[] { "207§1" }, car.Replies);
            Assert.Equal(new[] { false, true }, vm.Injectors.Select(i => i.InjectorCut));
        }

        [Fact]
        public void Automatic_injector_cutout_collects_the_readings_taken_while_an_injector_is_cut()
        {
            car.Dp(1);
            car.Dp(30, "0", "rpm");
            car.Category(60, 30);
            var vm = new InjectorCutoutViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§2§60".Split('§'));
            var rpm = Assert.Single(vm.AutoCutoutResults);

            rpm.StartDataCollection();
            car.Receive(30, "600");
            car.Receive(30, "800");
            rpm.StopDataCollection();
            rpm.CalculateBufferData();

            Assert.Equal(("600 rpm", "700 rpm", "800 rpm"), (rpm.Items[0].Minimum, rpm.Items[0].Average, rpm.Items[0].Maximum));
        }

        [Fact]
        public void Compression_performance_shows_the_results_per_cylinder_and_records_them()
        {
            car.Dp(5);
            var vm = new CompressionPerformanceViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            vm.ParseMessage("117§Compression;Performance".Split('§'));
            Ui.Flag(() => vm.StartTestEnabled = false);
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("206§90;88;91§10;11;12".Split('§'));
            Ui.Call(vm, "OnQuit");

            Assert.Equal(new[] { "1", "2", "3" }, vm.CylinderNumbers);
            Assert.Equal(new[] { "90", "88", "91" }, vm.CompressionTestResults);
            Assert.Equal(new[] { "10", "11", "12" }, vm.PerformanceTestResults);
            Assert.Equal(("Compression", "Performance"), (vm.CompressionTestResultHeader, vm.PerformanceTestResultHeader));
            Assert.Equal(new[] { "207", "", "204" }, car.Replies);
            Assert.Contains(Base.Properties.Resources.TestCompleted, ((VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0]).ResultDescription);
        }

        [Fact]
        public void Compression_performance_shows_and_records_the_modules_failure_reason_in_the_last_field()
        {
            car.Dp(5);
            var vm = new CompressionPerformanceViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            Ui.Flag(() => vm.StartTestEnabled = false);
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("217§Engine speed too low".Split('§'));
            Ui.Call(vm, "OnQuit");

            Assert.Equal("Engine speed too low", vm.ProgressText);
            Assert.Contains("Engine speed too low", ((VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0]).ResultDescription);
        }

        [Fact]
        public void Wheel_sequence_numbers_the_wheels_in_the_order_they_start_turning()
        {
            var vm = new WheelSequenceViewModel { Module = car.Module.Object };
            // Its datapoint-table message is not handled here: ParseMessage needs PresentationFramework (the no-sensor dialog's MessageBoxImage).
            vm.Datapoints = new ObservableCollection<WheelSequenceDatapointModel>(new uint[] { 31, 32, 33 }.Select(id => new WheelSequenceDatapointModel(car.Dp(id, "0", "mph"))));
            vm.Running = true;

            car.Receive(32, "5");
            car.Receive(31, "0.5");
            car.Receive(33, "3");
            car.Receive(32, "9");
            car.Receive(31, "2");

            Assert.Equal(new[] { "3", "1", "2" }, vm.Datapoints.Select(d => d.Order));
        }

        [Fact]
        public void Variable_argument_routine_starts_and_takes_its_shutdown_time_from_the_vehicle()
        {
            car.Dp(40);
            car.Dp(81, "00:10:00");
            car.Datapoints[81].Props["LongDescription"] = "Regeneration test time";
            car.Category(80, 81);
            var vm = new VariableArgumentRoutineViewModel { Module = car.Module.Object };
            vm.ParseMessage($"201§x§40§80§{(int)Base.Entities.VariableArgumentTestId.ParkRegen}§0".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");

            Assert.Equal(new[] { "207" }, car.Replies);
            Assert.Equal(599, Ui.Call(vm, "GetAutoShutdownThreadRunTime"));
        }

        [Fact]
        public void Aft_history_lists_each_record_and_follows_its_readings()
        {
            car.Dp(1);
            car.Category(50, 51, 52, 53, 54, 55, 56, 57);
            var vm = new AftHistoryViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§50".Split('§'));
            car.Receive(52, "40");

            var record = Assert.Single(vm.Records);
            Assert.Equal("40", record.StartingDpfSootLoad.ValueWithUnit);
        }

        [Fact]
        public void Aft_history_closed_before_its_start_message_stores_no_result()
        {
            var vm = new AftHistoryViewModel { Module = car.Module.Object };

            vm.Cleanup();

            Assert.DoesNotContain(Ui.History.Calls, c => c.Name == "AddTestResult");
        }

        [Fact]
        public void Aft_maintenance_resets_the_chosen_component_and_logs_the_vehicles_update()
        {
            car.Dp(1);
            car.Category(70, 71, 72, 73);
            var vm = new AftMaintenanceViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§0§0§70§2§1§DPF§2§DOC".Split('§'));
            vm.SelectedEnumeration = vm.Enumerations[1];
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            car.Receive(73, "DOC");
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.Cleanup();

            Assert.Equal("DOC", Assert.Single(vm.MaintenanceLog).AftMaintenanceComponent.ValueWithUnit);
            Assert.Equal("207§2§", car.Replies.First());
            Assert.StartsWith("DOC ", ((VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0]).ResultDescription);
        }
    }
}
