using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    [Collection("Shell")]
    public class VehicleLookupTests
    {
        static VehicleLookupTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public void InvalidVinIsCorrectedAndTheUnitNumberKept()
        {
            var vm = new InvalidVinViewModel("1M8GDM9A0KP042788", "", allowCancel: false, allowInvalidVin: false);
            vm.LoadWindowCommand.Execute(null);
            Assert.False(vm.VinIsValid);
            Assert.False(vm.AllowProceed);

            vm.OkCommand.Execute(null);
            Assert.Null(vm.IsCloseWindow);

            vm.Vin = "1m8gdm9axkp042788";
            vm.UnitNumber = "T-42";
            vm.OkCommand.Execute(null);
            Assert.True(vm.IsCloseWindow);
            Assert.Equal("T-42", ServiceLocator.GetService<IUnitNumberService>().GetUnitNumber("1M8GDM9AXKP042788"));
        }
    }
}
