using System.Linq;
using Dorvodor.Hds.Plugin.Generic.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Xunit;

namespace Dorvodor.Hds.Plugin.Generic.Tests
{
    public class CalibrationTests
    {
        public CalibrationTests() => Ui.Init();

        [Fact]
        public void String_calibration_writes_the_new_value_and_records_the_change()
        {
            var car = new Vehicle();
            car.Dp(7, "OLD");
            var vm = new StringCalibrationViewModel { Module = car.Module.Object };

            vm.ParseMessage("201§x§7§0§0§8".Split('§'));
            vm.NewValue = "NEWVALUE";
            vm.StartTestCommand.Execute(null);
            car.Set(7, "NEWVALUE");
            vm.ParseMessage(new[] { "206" });
            Ui.Flush();

            Assert.Equal(new[] { "207§NEWVALUE§", "204" }, car.Replies);
            var change = (VehicleHistoryChangeParameter)Ui.History.Calls.Last(c => c.Name == "AddChangeParameter").Args[0];
            Assert.Equal(("OLD", "NEWVALUE"), (change.EnglishOldValue, change.EnglishNewValue));
        }
    }
}
