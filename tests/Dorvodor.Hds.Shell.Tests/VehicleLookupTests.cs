using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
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

        [Fact]
        public void LookupQualifiesOrDecodesTheVehicle()
        {
            _ = RepairInfoStandIn.Url;
            var rc = ServiceLocator.GetService<IRepairConnectService>();
            bool? submitted = null;
            var vm = new VehicleLookupViewModel { Callback = r => submitted = r, VehicleQualifyingOptions = new VehicleQualifyingOptions() };
            QualifierModel Pick(System.Collections.Generic.IEnumerable<QualifierModel> list, string value) => list.Single(q => q.Value == value);

            vm.SelectedYear = Pick(rc.GetYears(), "2019");
            vm.SelectedMake = Pick(vm.Makes, "Kestrel");
            vm.SelectedModel = Pick(vm.Models, "K900");
            vm.SelectedEngine = Pick(vm.Engines, "KX13 12.9L");
            Assert.True(vm.BrakesTransmissionsVisible);
            vm.SelectedBrakes = Pick(vm.Brakes, "Haldex ABS");
            vm.SelectedTransmission = Pick(vm.Transmissions, "Ferro 10-Speed");
            vm.ExecuteSubmitCommand();
            Assert.True(submitted);
            Assert.Equal("Ferro 10-Speed", rc.IdentifiedM1VehicleDetails.TransmissionName);
            Assert.Equal("K900", vm.VehicleQualifyingOptions.Model);

            vm.Vin = "1KS5K9EX0KA000123";
            vm.DecodeVinCommand.Execute(null);
            Assert.True(vm.MultipleEnginesOnVinDecode);
            vm.SelectedEngine = Pick(vm.Engines, "Corvan C15 14.9L");
            vm.SelectQualifiedVehicleCommand.Execute(null);
            Assert.Equal("Corvan C15 14.9L", rc.IdentifiedM1VehicleDetails.EngineName);

            vm.Vin = "1KS5K9EX0KA999999";
            vm.DecodeVinCommand.Execute(null);
            Assert.True(vm.ConnectionHasInvalidVin);
            vm.UserCanEnterVin = true;
            Assert.False(vm.YearEnabled);
            Assert.True(vm.ProtocolsEnabled);
        }

        [Fact]
        public void FaultCodeIsPickedByProtocol()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            ServiceLocator.GetService<IScanVehicleService>().AutoIdItems.Clear(); // no scan found a module: fault codes are picked
            var vm = new VehicleLookupViewModel();
            vm.Initialize();
            vm.SelectedProtocol = vm.Protocols.Single(p => p.DisplayableValue == "J1708");
            vm.SelectedMessageType = vm.MessageTypes.Single(m => m.Name == "SID");
            vm.SelectedSidCode = vm.SidCodes.Single();
            vm.ExecuteSubmitCommand();
            Assert.Equal("dtc-j1587-sid|136-2-5", rc.RepairConnectFault.DtcTerm);

            vm.SelectedProtocol = vm.Protocols.Single(p => p.DisplayableValue == "OBD2");
            Assert.Null(vm.SelectedSidCode);
            vm.SelectedTroubleCode = vm.TroubleCodes.Single();
            vm.ExecuteSubmitCommand();
            Assert.Equal("dtc-j2012|P0301", rc.RepairConnectFault.DtcTerm);
        }

        [Fact]
        public void SkipIsOfferedWithQualifiersWhileUnlicensed()
        {
            // The skip command itself needs the WPF window and message box, which Mono lacks.
            var scan = ServiceLocator.GetService<IScanVehicleService>();
            scan.TroubleshootingModuleInfo = new TroubleshootingModule { Id = "eng" };
            var vm = new VehicleLookupViewModel { VehicleQualifyingOptions = new VehicleQualifyingOptions() };
            Assert.False(vm.SkipVisible);
            vm.VehicleQualifyingOptions.ShowYears = true;
            Assert.True(vm.SkipVisible); // the refusing licence leaves skip open
            scan.CancelScanVehicle();
        }

        [Fact]
        public void VehicleIdKeepsTheCorrectedUnitNumber()
        {
            var modules = ServiceLocator.GetService<IModuleService>();
            modules.Vin = "1m8gdm9axkp042788";
            var vm = new VehicleIdViewModel { UnitNumber = "U#7" };
            vm.OkCommand.Execute(null);
            Assert.Null(vm.IsCloseWindow);
            Assert.False(vm.UnitNumberIsValid);

            vm.UnitNumber = "U-7";
            vm.OkCommand.Execute(null);
            Assert.True(vm.IsCloseWindow);
            Assert.Equal("U-7", modules.UnitNumber);
            Assert.Equal("U-7", ServiceLocator.GetService<IUnitNumberService>().GetUnitNumber("1M8GDM9AXKP042788"));
        }
    }
}
