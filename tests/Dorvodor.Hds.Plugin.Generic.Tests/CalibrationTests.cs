using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;

namespace Dorvodor.Hds.Plugin.Generic.Tests
{
    public class CalibrationTests
    {
        readonly Vehicle car = new Vehicle();

        public CalibrationTests() => Ui.Init();

        static VehicleHistoryChangeParameter Change<T>(Fake<T> storage) where T : class => (VehicleHistoryChangeParameter)storage.Last("AddChangeParameter")[0];

        [Fact]
        public void String_calibration_writes_the_value_and_records_the_change()
        {
            car.Dp(7, "OLD");
            var vm = new StringCalibrationViewModel { Module = car.Module.Object };

            vm.ParseMessage("201§x§7§0§0§8".Split('§'));
            vm.NewValue = "NEWVALUE";
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            car.Set(7, "NEWVALUE");
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage(new[] { "206" });

            Assert.Equal(new[] { "207§NEWVALUE§", "204" }, car.Replies);
            Assert.Equal(("OLD", "NEWVALUE"), (Change(Ui.History).EnglishOldValue, Change(Ui.History).EnglishNewValue));
        }

        [Fact]
        public void Enumerated_calibration_preselects_the_current_value_and_records_the_chosen_one()
        {
            car.Dp(7, "Low");
            var vm = new EnumeratedCalibrationViewModel { Module = car.Module.Object };

            vm.ParseMessage("201§x§7§§2§Low§1§High§2§0§0".Split('§'));
            Assert.Equal("1", vm.SelectedEnum.Id);
            vm.SelectedEnum = vm.Enums[1];
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage(new[] { "206" });

            Assert.Equal(("Low", "High"), (Change(Ui.HistoryService).EnglishOldValue, Change(Ui.HistoryService).EnglishNewValue));
            Assert.Equal(new[] { "204" }, car.Replies);
        }

        [Fact]
        public void Numeric_calibration_sends_only_values_within_its_limits()
        {
            car.Dp(5, "12", "rpm");
            var vm = new NumericCalibrationViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§5§0§0§10§20".Split('§'));
            Ui.Flag(() => vm.TestAcceptingInput = false);

            vm.Value = "25";
            Ui.Call(vm, "OnStart");
            Assert.Equal(Base.Properties.Resources.OutOfRange, vm.ErrorMessage);
            vm.Value = "15";
            Ui.Call(vm, "OnStart");

            Assert.Equal(new[] { "207§15§" }, car.Replies);
            Assert.Equal("", vm.ErrorMessage);
        }

        [Fact]
        public void Numeric_calibration_takes_values_within_fractional_limits_under_a_comma_culture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                car.Dp(5, "12", "rpm");
                var vm = new NumericCalibrationViewModel { Module = car.Module.Object };
                vm.ParseMessage("201§x§5§0§0§10§20,5".Split('§'));
                Ui.Flag(() => vm.TestAcceptingInput = false);

                vm.Value = "15,5";
                Ui.Call(vm, "OnStart");

                Assert.Equal("", vm.ErrorMessage);
                Assert.Equal(new[] { "207§15,5§" }, car.Replies);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Password_calibration_sends_a_confirmed_password_and_records_the_change()
        {
            car.Dp(9);
            var vm = new PasswordCalibrationViewModel { Module = car.Module.Object };
            vm.ParseMessage("201§x§9§0§0§8".Split('§'));

            vm.NewPassword = "abc"; vm.ConfirmNewPassword = "abd";
            vm.UpdatePasswordCommand.Execute(null);
            Assert.Equal(Properties.Resources.PasswordNotEqual, vm.ErrorMessage);
            vm.ConfirmNewPassword = "abc";
            vm.UpdatePasswordCommand.Execute(null);
            vm.ParseMessage(new[] { "206" });

            Assert.Equal(new[] { "207§abc§", "204" }, car.Replies);
            Assert.Equal("Datapoint 9", Change(Ui.History).Description);
        }

        [Fact]
        public void Change_state_value_calibration_records_state_and_value()
        {
            car.Dp(3, "Unknown");
            car.Dp(4, "10", "min");
            var vm = new ChangeStateValueCalibrationViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestEnabled = false);

            vm.ParseMessage("201§x§3§§2§Enable§1§Disable§0§4§0§60".Split('§'));
            Assert.Equal(new[] { "Enable", "Disable" }, vm.Enums.Select(e => e.Value));
            Ui.Flag(() => vm.SelectedEnum = vm.Enums[0]);
            Ui.Flag(() => vm.EnteredValue = "30");
            Ui.Flag(() => vm.StartTestEnabled = false);
            Ui.Flag(() => vm.QuitTestEnabled = false);
            vm.ParseMessage(new[] { "206" });

            Assert.Equal("Enable / 30 ", Change(Ui.HistoryService).EnglishNewValue);
            Assert.Equal(new[] { "204" }, car.Replies);
        }

        [Fact]
        public void Change_state_value_calibration_keeps_start_off_when_a_value_is_typed_before_a_state_is_picked()
        {
            car.Dp(3, "Unknown");
            car.Dp(4, "10", "min");
            var vm = new ChangeStateValueCalibrationViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage("201§x§3§§2§Enable§1§Disable§0§4§0§60".Split('§'));

            vm.EnteredValue = "30";
            Assert.Null(vm.SelectedEnum);
            Assert.False(vm.StartTestEnabled);
        }

        [Fact]
        public void Change_state_value_calibration_reads_the_modules_dotted_limits_under_a_comma_culture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                car.Dp(3, "Unknown");
                car.Dp(4, "10", "min");
                var vm = new ChangeStateValueCalibrationViewModel { Module = car.Module.Object };
                Ui.Flag(() => vm.StartTestEnabled = false);
                vm.ParseMessage("201§x§3§§2§Enable§1§Disable§0§4§0.5§20.5".Split('§'));

                Ui.Flag(() => vm.EnteredValue = "20,5");
                Assert.True((bool)Ui.Call(vm, "CheckBounds"));
                Ui.Flag(() => vm.EnteredValue = "30");
                Assert.False((bool)Ui.Call(vm, "CheckBounds"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Action_calibration_follows_the_modules_screen_commands_and_logs_the_result()
        {
            car.Dp(2);
            var vm = new ActionCalibrationViewModel { Module = car.Module.Object };

            vm.ParseMessage("201§x§2§0§105§Run§103§Working".Split('§'));
            Assert.Equal(("Datapoint 2", "Run", "Working"), (vm.CalibrationName, vm.StartText, vm.ProgressText));
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");
            Ui.Flag(() => vm.TestAcceptingInput = true);
            vm.ParseMessage("206§0".Split('§'));
            Ui.Call(vm, "OnQuit");

            var result = (VehicleHistoryTestResult)Ui.History.Last("AddTestResult")[0];
            Assert.Contains(Base.Properties.Resources.TestCompleted, result.ResultDescription);
            Assert.Equal(new[] { "207", "204" }, car.Replies);
        }

        [Fact]
        public void Action_calibration_reads_a_start_command_that_follows_button_commands()
        {
            car.Dp(2);
            var vm = new ActionCalibrationViewModel { Module = car.Module.Object };

            var parse = Task.Run(() => vm.ParseMessage("107§1§108§1§201§x§2§0§105§Run".Split('§')));

            Assert.True(parse.Wait(5000), "the message is never parsed to its end");
            Assert.Equal(("Datapoint 2", "Run"), (vm.CalibrationName, vm.StartText));
        }

        [Fact]
        public void Enter_passwords_sends_the_entered_levels_and_asks_for_the_rest()
        {
            var vm = new EnterPasswordViewModel { Module = car.Module.Object };
            Ui.Flag(() => vm.StartTestEnabled = false);
            vm.ParseMessage("201§x§3§MAX=8§NEED=1§ASK=2".Split('§'));
            Assert.Equal(new[] { PasswordState.Ask, PasswordState.Ask, PasswordState.Default }, vm.PasswordEntries.Select(p => p.State).ToArray());

            Ui.Flag(() => vm.PasswordEntries[0].Display = "1234");
            Ui.Flag(() => vm.TestAcceptingInput = false);
            Ui.Call(vm, "OnStart");

            Assert.Equal(new[] { "207§ASK=2;§1=1234§" }, car.Replies);
        }

        [Fact]
        public void Calibrations_send_nothing_for_values_the_vehicle_would_refuse()
        {
            var module1450 = new Vehicle(1450);
            module1450.Dp(7);
            var text = new StringCalibrationViewModel { Module = module1450.Module.Object };
            text.ParseMessage("201§x§7§0§0§8".Split('§'));
            text.NewValue = "SHORT";
            Ui.Call(text, "OnStart");
            var number = new NumericCalibrationViewModel { Module = car.Module.Object };
            car.Dp(5, "1");
            number.ParseMessage("201§x§5§0§0§10§20".Split('§'));
            number.Value = "12a";
            Ui.Call(number, "OnStart");
            var password = new PasswordCalibrationViewModel { Module = car.Module.Object };
            password.UpdatePasswordCommand.Execute(null);

            Assert.Equal(Base.Properties.Resources.IncorrectMessageLength, text.ErrorMessage);
            Assert.Equal(Base.Properties.Resources.IncorrectFormat, number.ErrorMessage);
            Assert.Equal(Properties.Resources.PasswordCannotBeEmpty, password.ErrorMessage);
            Assert.Empty(module1450.Replies.Concat(car.Replies));
        }
    }
}
