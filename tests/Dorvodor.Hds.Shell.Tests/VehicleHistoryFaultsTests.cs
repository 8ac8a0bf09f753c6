using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.VehicleHistory.Data;
using GalaSoft.MvvmLight.Messaging;
using Renrizo.Sdk.DataServices;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The vehicle-history faults screen over the repair-information stand-in.
    /// </summary>
    [Collection("Shell")]
    public class VehicleHistoryFaultsTests
    {
        [Fact]
        public void FaultDetailsFindTheRepairFaultAndItsSystem()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            var engine = new VehicleHistoryComponent("Engine");
            engine.Faults.Add(new VehicleHistoryFault { Id = "190", Fmi = "2", Count = "3", IsActive = true, Description = "Engine Speed", ReportingEcuProtocol = "J1939", ReportingEcuSourceAddress = "0" });
            var vm = new VehicleHistoryFaultsViewModel(rc, ServiceLocator.GetService<IModuleService>(), ServiceLocator.GetService<ILogService>(), ServiceLocator.GetService<IConnectionService>())
            {
                VehicleVin = "1M8GDM9AXKP042788",
                ComponentModels = new List<VehicleHistoryComponentModel> { new VehicleHistoryComponentModel(engine) }
            };
            Assert.False(vm.ShowFaultDetailsCommand.CanExecute(null));
            vm.SelectedFault = vm.ComponentModels[0].Faults[0];
            vm.ShowFaultDetailsCommand.Execute(null);

            Assert.Contains("Engine Speed - Data Erratic", rc.GetDescription(rc.RepairConnectFault, out _));
            Assert.Equal(SystemTypes.Engine, vm.SelectedFaultRepairConnectSystem);
            Assert.True(vm.IsCloseWindow);
        }

        [Fact]
        public void FaultDetailsWithoutAVehicleOpenTheLookupAndThePagesShowTheIdentifiedVehiclesContent()
        {
            var rc = RepairInfoStandIn.RepairConnectWithVehicle();
            rc.IdentifiedM1VehicleDetails = null;
            var engine = new VehicleHistoryComponent("Engine");
            engine.Faults.Add(new VehicleHistoryFault { Id = "190", Fmi = "2", Count = "3", IsActive = true, Description = "Engine Speed", ReportingEcuProtocol = "J1939", ReportingEcuSourceAddress = "0" });
            var vm = new VehicleHistoryFaultsViewModel { VehicleVin = "3HR2H12X5LA001234", ComponentModels = new List<VehicleHistoryComponentModel> { new VehicleHistoryComponentModel(engine) } };
            vm.SelectedFault = vm.ComponentModels[0].Faults[0];
            VehicleLookupOptions options = null;
            Messenger.Default.Register<NotificationMessage<VehicleLookupOptions>>(this, m => options = m.Notification == NotificationTokens.VehicleLookupDialog ? m.Content : options);
            vm.ShowFaultDetailsCommand.Execute(null);
            Messenger.Default.Unregister(this);

            // The lookup as the main window opens it on that message (its WPF window does not run under Mono).
            var lookup = new VehicleLookupViewModel { Callback = options.Callback, ShowFaultLookup = options.ShowFaultLookup, VehicleQualifyingOptions = options.VehicleQualifyingOptions, VehicleHistoryDisconnectedVin = options.VehicleHistoryDisconnectedVin };
            lookup.Initialize();
            Assert.Equal("3HR2H12X5LA001234", lookup.Vin); // opened with the history's VIN in its box
            lookup.DecodeVinCommand.Execute(null);

            Assert.Equal("H12", rc.IdentifiedM1VehicleDetails.Model);
            var navigation = ServiceLocator.GetService<INavigationService>();
            Assert.IsType<FaultSubMenuViewModel>(navigation.CurrentlyDisplayedScreen).Commands.Single(c => c.CommandType == typeof(DescriptionViewModel)).Command.Execute(null);
            Assert.Contains("Engine Speed - Data Erratic", Assert.IsType<DescriptionViewModel>(navigation.CurrentlyDisplayedScreen).Description);
        }
    }
}
