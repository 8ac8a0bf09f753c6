using System.Linq;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.VehicleHistory.Data;
using GalaSoft.MvvmLight.Ioc;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The vehicles list of the vehicle history over the stored sessions.
    /// </summary>
    [Collection("Shell")]
    public class VehicleHistoryVehiclesTests
    {
        static VehicleHistoryVehiclesTests()
        {
            TestContainer.Setup();
        }

        /// <summary>Counts the async void work begun under it (the list's loading) that has not ended.</summary>
        private class Loading : System.Threading.SynchronizationContext
        {
            public int Pending;
            public override void OperationStarted() => System.Threading.Interlocked.Increment(ref Pending);
            public override void OperationCompleted() => System.Threading.Interlocked.Decrement(ref Pending);
        }

        /// <summary>Runs the command and waits until the list it loads in the background is filled.</summary>
        private static void Loaded(System.Action command)
        {
            var before = System.Threading.SynchronizationContext.Current;
            var loading = new Loading();
            System.Threading.SynchronizationContext.SetSynchronizationContext(loading);
            command();
            System.Threading.SynchronizationContext.SetSynchronizationContext(before);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => System.Threading.Volatile.Read(ref loading.Pending) == 0, 5000));
        }

        [Fact]
        public void VehiclesListShowsAVehiclesSessionsOpensAndDeletesOne()
        {
            ServiceLocator.GetService<IActivityLogService>().CreateActivityLogForCurrentSession();
            var storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            storage.AddLogNote("vehicles list");
            var engine = new VehicleHistoryComponent("Engine");
            engine.Datapoints.Add(new VehicleHistoryDatapoint { Description = "Trip distance", MetricValue = "412", EnglishValue = "256" });
            storage.AddLifeTripData(new[] { engine });
            var current = storage.GetCurrentSession();

            var vehicles = new VehicleHistoryVehicleViewModel();
            Loaded(() => vehicles.ViewActivatedCommand.Execute(null));
            Assert.Single(vehicles.VehicleHistorySessionSummaryModels, v => v.Vin == current.Vin);
            vehicles.SelectedVehicle = vehicles.VehicleHistorySessionSummaryModels.Single(v => v.Vin == current.Vin);
            var session = vehicles.Sessions.First();
            Assert.Equal(current.SessionId, session.Session);
            Assert.Equal("412", session.TripDistance[0].DistMetric);

            var shell = ServiceLocator.GetService<INavigationService>();
            var navigation = new NavigationService(ServiceLocator.GetService<IFaultService>());
            SimpleIoc.Default.Unregister<INavigationService>();
            SimpleIoc.Default.Register<INavigationService>(() => navigation);
            try
            {
                vehicles.ViewActivityLogCommand.Execute(session);
            }
            finally
            {
                SimpleIoc.Default.Unregister<INavigationService>();
                SimpleIoc.Default.Register(() => shell);
            }
            var opened = (VehicleHistorySessionViewModel)navigation.CurrentlyDisplayedScreen;
            opened.ViewActivatedCommand.Execute(null);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => opened.EntryModels != null, 5000));
            Assert.Contains(opened.EntryModels, e => e.LogNote == "vehicles list");

            Loaded(() => vehicles.DeleteReportCommand.Execute(session));
            Assert.DoesNotContain(storage.VehicleHistorySessionSummaries, s => s.SessionId == current.SessionId);
            storage.CreateSession();
        }

        [Fact]
        public void SessionGroupsFollowTheDateFilterAndTheVin()
        {
            var storage = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            storage.AddLogNote("today");
            var current = storage.GetCurrentSession();
            bool Listed(string filter, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy by, System.DateTime? start = null, System.DateTime? end = null) =>
                storage.LoadVehicleSummaryGroups(filter, by, start, end) && storage.SessionSummaries.Any(g => g.Single().SessionId == current.SessionId);

            Assert.True(Listed(Dorvodor.Hds.Common.HdsConstants.ThisWeek, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Date));
            Assert.False(Listed(Dorvodor.Hds.Common.HdsConstants.LastWeek, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Date));
            Assert.True(Listed(Dorvodor.Hds.Common.HdsConstants.Custom, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Date, System.DateTime.Today, System.DateTime.Today));
            Assert.False(Listed(Dorvodor.Hds.Common.HdsConstants.Custom, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Date, null, System.DateTime.Today.AddDays(-1)));
            Assert.True(Listed(current.Vin, Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Vin));
            Assert.False(Listed("OTHERVIN", Dorvodor.Hds.Common.Entities.VehicleHistoryFilterBy.Vin));
        }
    }
}
