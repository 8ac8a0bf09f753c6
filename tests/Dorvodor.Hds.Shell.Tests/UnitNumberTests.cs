using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Shell.VehicleHistorySync;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The vehicle-id screen's unit number for the connected vehicle (stubs/GuiApi), as the history finds it.
    /// </summary>
    [Collection("Shell")]
    public class UnitNumberTests : EngineTests
    {
        [Fact]
        public void UnitNumberEnteredForTheConnectedVehicleFindsItsSession()
        {
            ConnectEngine();
            var storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            storage.AddLogNote("connected");
            var vm = new VehicleIdViewModel { UnitNumber = "TRK-12" };
            vm.OkCommand.Execute(null);

            Assert.True(vm.IsCloseWindow);
            Assert.Equal("TRK-12", modules.UnitNumber);
            Assert.Equal("TRK-12", ServiceLocator.GetService<IUnitNumberService>().GetUnitNumber("1DRVD0R5XKA123456"));
            var found = new VehicleHistorySessions(storage, null, SharingOption.None).SearchAsync(null, "TRK-12").Result;
            Assert.Contains(found, m => m.Session == storage.GetCurrentSession().SessionId && m.Vin == "1DRVD0R5XKA123456");
            modules.UnitNumber = null;
        }
    }
}
