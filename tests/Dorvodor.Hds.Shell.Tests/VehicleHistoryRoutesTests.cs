using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.VehicleHistory.Data.Entries;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// How the shell reaches the vehicle-history faults screen.
    /// </summary>
    [Collection("Shell")]
    public class VehicleHistoryRoutesTests
    {
        static VehicleHistoryRoutesTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public void SessionFaultsCommandOpensTheFaultsScreen()
        {
            var engine = new VehicleHistoryComponent("Engine");
            engine.Faults.Add(new VehicleHistoryFault { Id = "190", Fmi = "2", Count = "3", Description = "Engine Speed" });
            var entry = new VehicleHistoryEntryModel(new VehicleHistoryReceivedFaultsEntry(new VehicleHistoryEntry()) { ModuleFaults = new List<VehicleHistoryComponent> { engine } }, "1M8GDM9AXKP042788", false);
            var session = new VehicleHistorySessionViewModel();
            Assert.True(session.ShowFaultsCommand.CanExecute(entry));
            session.ShowFaultsCommand.Execute(entry);

            var faults = Assert.IsType<VehicleHistoryFaultsViewModel>(ServiceLocator.GetService<INavigationService>().CurrentlyDisplayedScreen);
            Assert.Equal("1M8GDM9AXKP042788", faults.VehicleVin);
            Assert.Equal("Engine Speed", faults.ComponentModels.Single().Faults.Single().Description);
        }

        [Fact]
        public void FaultDetailsTakeTheComponentOfTheSelectedFaultAndOpenTheFaultPages()
        {
            RepairInfoStandIn.RepairConnectWithVehicle();
            var engine = new VehicleHistoryComponent("Engine");
            engine.Faults.Add(new VehicleHistoryFault { Id = "190", Fmi = "2", Count = "0", Description = "Engine Speed" });
            var brakes = new VehicleHistoryComponent("Brakes");
            brakes.Faults.Add(new VehicleHistoryFault { Id = "190", Fmi = "2", Count = "2", Description = "Engine Speed" });
            var vm = new VehicleHistoryFaultsViewModel
            {
                VehicleVin = "1M8GDM9AXKP042788",
                ComponentModels = new[] { engine, brakes }.Select(c => new VehicleHistoryComponentModel(c)).ToList()
            };
            vm.SelectedFault = vm.ComponentModels[0].Faults[0];
            vm.ShowFaultDetailsCommand.Execute(null);

            Assert.Same(vm.ComponentModels[0], vm.ComponentModel);
            Assert.True(vm.IsCloseWindow);
            // The fault goes on to the fault pages: the fault service holds it and the sub-menu shows.
            Assert.Equal("Engine Speed", ServiceLocator.GetService<IFaultService>().SelectedFaultModel.Description);
            Assert.IsType<FaultSubMenuViewModel>(ServiceLocator.GetService<INavigationService>().CurrentlyDisplayedScreen);
        }
    }
}
