using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.VehicleHistory.Data;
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
    }
}
