using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data.Entries;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>The connected vehicle's faults screen on the engine stand-in.</summary>
    [Collection("Shell")]
    public class FaultsScreenTests : EngineTests
    {
        private static List<FaultModel> Faults(ModuleModel module, Func<OemGroupModel, IEnumerable<FaultModel>> kind) =>
            module.Groups.ToList().SelectMany(kind).ToList();

        [Fact]
        public void FaultsScreenListsClearsAndWritesTheVehiclesFaults()
        {
            var engine = ConnectEngine();
            WaitFor(() => client.Modules.All(m => m.FaultCodes.Count == 3));
            var history = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            // As the screen's own constructor joins it, but for the OEM applications, whose icons WPF holds.
            var screen = new FaultsViewModel(client, connection, ServiceLocator.GetService<IRepairConnectService>(), modules, null,
                ServiceLocator.GetService<ILaunchAppOnDisconnectService>(), history, ServiceLocator.GetService<IFaultService>(), ServiceLocator.GetService<ILogService>(),
                ServiceLocator.GetService<IActivationCodeManagerService>(), (VehicleHistoryHttpClient)ServiceLocator.GetService<IVehicleHistoryHttpClient>(),
                ServiceLocator.GetService<IPrintReportService>());
            screen.ViewActivatedCommand.Execute(null);
            Assert.True(screen.FaultTask.Wait(5000));

            // Each module: the coolant and overspeed faults with occurrences, the battery fault without.
            Assert.Equal(client.Modules.Select(m => m.ShortName).OrderBy(n => n), screen.Modules.Select(m => m.ShortName).OrderBy(n => n));
            Assert.All(screen.Modules, m => Assert.Equal("2,1", m.NumberOfCurrentFaults + "," + m.NumberOfInactiveFaults));
            var engineFaults = screen.Modules.Single(m => m.ShortName == engine.ShortName);

            // The chosen fault's details go to the fault service.
            var coolant = Faults(engineFaults, g => g.Faults).First(f => f.Description.StartsWith("Engine Coolant"));
            screen.SelectedFaultModel = coolant;
            var faultService = ServiceLocator.GetService<IFaultService>();
            Assert.Same(coolant, faultService.SelectedFaultModel);
            Assert.Equal(coolant.Description, faultService.FaultDescription);

            // Clear one: only a fault without occurrences is cleared; it leaves the engine and the list.
            Assert.False(screen.ClearFaultCommand.CanExecute(coolant));
            var battery = Faults(engineFaults, g => g.SingleOccurrenceFaults).Single();
            screen.ClearFaultCommand.Execute(battery);
            Assert.True(screen.FaultTask.Wait(5000));
            Assert.DoesNotContain(engine.FaultCodes.ToList(), f => f.Description.StartsWith("Battery"));
            Assert.Equal("2,0", engineFaults.NumberOfCurrentFaults + "," + engineFaults.NumberOfInactiveFaults);
            // Each clear is logged in the history with the faults the screen held and cleared.
            Func<IEnumerable<string>> cleared = () => history.GetCurrentSession().Entries.OfType<VehicleHistoryClearFaultsEntry>().Last().ModuleFaults.SelectMany(c => c.Faults).Select(f => f.Description);
            Assert.Equal(battery.Fault.Description, cleared().Single());

            // Clear all: no module's fault stays active, and the faults the modules report again are listed as
            // inactive and written to the session's history.
            screen.ClearAllFaultsCommand.Execute(null);
            Assert.Contains(coolant.Fault.Description, cleared());
            WaitFor(() => client.Modules.All(m => m.FaultCodes.Count == 2 && m.FaultCodes.All(f => !f.IsActive)));
            WaitFor(() => screen.FaultTask.IsCompleted && screen.Modules.All(m => Faults(m, g => g.Faults).Count(f => f.LampStatus.Value == "Inactive") == 2));
            WaitFor(() => history.GetCurrentSession().Entries.OfType<VehicleHistoryReceivedFaultsEntry>()
                .Any(e => e.ModuleFaults.SelectMany(c => c.Faults).Count(f => f.State == "Inactive") == 2));
            screen.ViewDeactivatedCommand.Execute(null);
        }

        [Fact]
        public void FaultsOfAManufacturersAdapterGoToTheManufacturerEntry()
        {
            ConnectEngine();
            WaitFor(() => client.Modules.All(m => m.FaultCodes.Count == 3));
            var adapter = connection.Rp1210Implementation;
            connection.Rp1210Implementation = "DORVODOR OEM"; // an adapter of the manufacturer's own
            var screen = new FaultsViewModel(client, connection, ServiceLocator.GetService<IRepairConnectService>(), modules, null,
                ServiceLocator.GetService<ILaunchAppOnDisconnectService>(), ServiceLocator.GetService<IVehicleHistoryStorageService>(), ServiceLocator.GetService<IFaultService>(), ServiceLocator.GetService<ILogService>(),
                ServiceLocator.GetService<IActivationCodeManagerService>(), (VehicleHistoryHttpClient)ServiceLocator.GetService<IVehicleHistoryHttpClient>(),
                ServiceLocator.GetService<IPrintReportService>());
            try
            {
                screen.ViewActivatedCommand.Execute(null);
                Assert.True(screen.FaultTask.Wait(5000));
                Assert.NotNull(screen.Modules.Single(m => m.ShortName == "OEM").Groups.Single().FaultCodeTable);
            }
            finally
            {
                screen.ViewDeactivatedCommand.Execute(null);
                connection.Rp1210Implementation = adapter;
            }
        }
    }
}
