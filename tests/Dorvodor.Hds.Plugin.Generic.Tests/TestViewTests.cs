using System.Linq;
using System.Threading;
using Dorvodor.Hds.Plugin.Generic.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Generic.Tests
{
    public class TestViewTests
    {
        readonly Vehicle car = new Vehicle();

        public TestViewTests() => Ui.Init();

        static string Result() => ((VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0]).ResultDescription;

        [Fact]
        public void Enumerated_test_offers_the_modules_choices_and_sends_the_chosen_one()
        {
            car.Dp(1);
            var vm = new EnumeratedTestViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.ParseMessage("201§x§1§0§3§3§Low§1§Mid§2§High§3".Split('§')));
            Assert.Equal(new[] { "Low", "Mid", "High" }, vm.Enumerations.Select(e => e.Value));

            vm.SelectedEnumeration = vm.Enumerations[2];
            Ui.Call(vm, "OnStart");

            Assert.Equal(new[] { "207§3§" }, car.Replies);
        }

        [Fact]
        public void Numeric_test_takes_the_datapoints_range_and_shows_the_applied_value()
        {
            car.Dp(1, "0", "%");
            car.Datapoints[1].Props["MinimumValue"] = "0";
            car.Datapoints[1].Props["MaximumValue"] = "100";
            var vm = new NumericTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§0§0".Split('§'));
            Assert.Equal(("0", "100", "%"), (vm.MinimumValue, vm.MaximumValue, vm.Units));

            vm.EnteredValue = "40";
            vm.ParseMessage(new[] { "206" });

            Assert.Equal(("40 %", BaseResources.TestCompleted), (vm.CurrentValue, vm.ProgressText));
        }

        [Fact]
        public void Multi_test_runs_the_selected_test_and_shows_its_progress()
        {
            car.Dp(10); car.Dp(11); car.Dp(12);
            var vm = new MultiTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§10§0§0§2§11§12".Split('§'));
            vm.ParseMessage("116§1".Split('§'));
            vm.SelectedTest = vm.AvailableTests[1];
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("109§1§110§100§0§40".Split('§'));
            vm.ParseMessage(new[] { "206" });
            Ui.Call(vm, "OnQuit");

            Assert.Equal(new[] { "201§12§", "204" }, car.Replies);
            Assert.Equal((true, 40), (vm.TestProgressVisible, vm.TestProgressValue));
            Assert.StartsWith("Datapoint 12: ", Result());
        }

        [Fact]
        public void Lamp_test_toggles_a_lamp_and_shows_its_new_state()
        {
            car.Dp(1); car.Dp(20); car.Dp(21, "Off");
            car.Datapoints[20].Props["ReferenceUrl"] = "Image=ABS_Lamp§";
            var vm = new LampTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§0§7§1§20§21§2§0§Off§1§On".Split('§'));
            var lamp = Assert.Single(vm.Lamps);
            Assert.EndsWith("ABS_Lamp_Off.png", lamp.LampImage);

            vm.LampSelectedCommand.Execute(lamp);
            car.Set(21, "On");
            vm.ParseMessage(new[] { "206" });

            Assert.Equal(new[] { "207§20§1§False§" }, car.Replies);
            Assert.Equal("On", lamp.Status);
            Assert.EndsWith("ABS_Lamp_On.png", lamp.LampImage);
        }

        [Fact]
        public void Procedural_test_counts_its_timer_down_and_records_the_result()
        {
            var car = new Vehicle(1051);
            car.Dp(1);
            car.Category(40, 41);
            var vm = new ProceduralTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§40§17".Split('§'));
            vm.ParseMessage("115§1§3".Split('§'));
            var start = vm.TimerValue;
            Thread.Sleep(1300);
            Assert.NotEqual(start, vm.TimerValue);

            // OnStart's own JIT needs PresentationFramework (its confirmation dialogs' MessageBoxButton): its start command stands for it.
            Ui.Call(vm, "SendProceduralTestStartCommand");
            Ui.Recording.Calls.Clear();
            Ui.Recording.Props["IsRecording"] = true;
            Ui.Flag(() => vm.StartTestVisible = true);
            Ui.Call(vm, "OnStop");
            Ui.Recording.Props.Remove("IsRecording");

            Assert.Contains(Ui.Recording.Calls, c => c.Name == "StopRecording");
            Assert.NotNull(((VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0]).Recording);
            Assert.Equal(3, car.Replies.Count);
        }

        [Fact]
        public void Procedural_test_aborted_then_closed_stores_its_result_once()
        {
            car.Dp(1);
            car.Category(40, 41);
            var vm = new ProceduralTestViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§1§40§17".Split('§'));
            Ui.Call(vm, "SendProceduralTestStartCommand");
            Ui.Flag(() => vm.TestAcceptingInput = true);
            Ui.Flag(() => vm.StartTestEnabled = true);
            Ui.Flag(() => vm.StartTestVisible = true);
            vm.ParseMessage("217§x§0§Step failed".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);

            vm.AbortTestCommand.Execute(null);
            vm.Cleanup();

            var saved = Assert.Single(Ui.History.Calls, c => c.Name == "AddTestResult");
            Assert.Contains("Step failed", ((VehicleHistoryTestResult)saved.Args[0]).ResultDescription);
        }

        [Fact]
        public void Visual_dpf_regeneration_shows_the_def_spray_only_for_dosing_readings_of_every_def_signal()
        {
            var vm = new VisualDpfRegenerationViewModel { Module = car.Module.Object };
            var pressure = car.Dp((uint)Xvds.Udi.DefPressure, "--", "psi");
            var pump = car.Dp((uint)Xvds.Udi.DefPump1DutyCycle, "20", "%");
            var valve = car.Dp((uint)Xvds.Udi.DefDosingValveCommandedPosition, "Open");
            vm.DatapointsSubscribed.AddRange(new[] { pressure, pump, valve });
            Ui.Call(vm, "SetupDatapointModels");
            void Receive(Xvds.IXvdsDatapoint dp, string value)
            {
                car.Set(dp.Id, value);
                Ui.Call(vm, "Module_DatapointReceived", car.Module.Object, new Xvds.DatapointReceivedEventArgs(dp));
            }

            Receive(pump, "25");
            Assert.False(vm.ShowDefSprayImage);
            Receive(pressure, "50");
            Assert.True(vm.ShowDefSprayImage);
            Receive(valve, "Not Open");
            Assert.False(vm.ShowDefSprayImage);
        }

        [Fact]
        public void Progress_bar_test_shows_its_progress_and_logs_its_category()
        {
            car.Dp(1);
            car.Category(40, 41, 42);
            var vm = new ProgressBarViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§name§1§0§0§111§40§110§100§0§40§109§1§103§Step one".Split('§'));

            Assert.Equal((0, 100, 40, true, false), (vm.ProgressBarMinimum, vm.ProgressBarMaximum, vm.ProgressPercentage, vm.ProgressBarVisible, vm.SeparatorVisible));
            Assert.Equal("Step one", vm.ProgressText);
            Assert.Equal(new uint[] { 41, 42 }, Ui.Recording.Object.Datapoints.Select(d => d.Id));
        }

        [Fact]
        public void Progress_bar_test_quit_without_starting_gives_the_recording_its_datapoints_back()
        {
            car.Dp(1);
            car.Category(40, 41, 42);
            var original = new[] { car.Dp(43) };
            Ui.Recording.Object.Datapoints = original;
            var vm = new ProgressBarViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§name§1§0§0§111§40".Split('§'));

            vm.Cleanup();

            Assert.Same(original, Ui.Recording.Object.Datapoints);
        }

        [Fact]
        public void Visual_dpf_regeneration_waits_for_the_button_press_then_completes_and_stops_recording()
        {
            // The start message is not handled here: it reads PluginBase's precondition view model, whose class holds WPF controls.
            var vm = new VisualDpfRegenerationViewModel { Module = new Vehicle(1475).Module.Object };
            Ui.Flag(() => vm.QuitTestEnabled = false);
            vm.ParseMessage("206§x§3".Split('§'));
            Assert.Equal((BaseResources.RegenPressButton, true), (vm.ProgressText, vm.StopTestVisible));

            Ui.Recording.Calls.Clear();
            Ui.Recording.Props["IsRecording"] = true;
            Ui.Flag(() => vm.StartTestVisible = true);
            vm.ParseMessage("206§x§0".Split('§'));
            Ui.Recording.Props.Remove("IsRecording");

            Assert.Equal(BaseResources.TestCompleted, vm.ProgressText);
            Assert.Contains(Ui.Recording.Calls, c => c.Name == "StopRecording");
        }
    }
}
