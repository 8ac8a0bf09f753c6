using System;
using System.Linq;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The saved-reports screens over the activity log as the container joins them.
    /// </summary>
    [Collection("Shell")]
    public class SavedReportsTests
    {
        static SavedReportsTests()
        {
            TestContainer.Setup();
        }

        [Fact]
        public void SavedReportsListFilterSortOpenAndDelete()
        {
            var log = ServiceLocator.GetService<IActivityLogService>();
            var modules = ServiceLocator.GetService<IModuleService>();
            var before = modules.Vin;
            string a = "SRA" + Guid.NewGuid().ToString("N").Substring(0, 8), b = "SRB" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                foreach (var vin in new[] { a, a, b })
                {
                    System.Threading.Thread.Sleep(1100); // the index keeps whole seconds
                    modules.Vin = vin;
                    log.CreateActivityLogForCurrentSession();
                }
                var reports = new SavedReportsViewModel();
                var mine = reports.VehicleHistoryModels.Where(m => m.Vin == a || m.Vin == b).ToList();
                Assert.Equal(new[] { b, a }, mine.Select(m => m.Vin));
                Assert.Equal(2, mine.Single(m => m.Vin == a).Count);

                reports.SelectedSortingType = Strings.Vehicle_History_Window_Sort_Vin_Date_Recorded;
                Assert.Equal(new[] { a, b }, reports.VehicleHistoryModels.Where(m => m.Vin == a || m.Vin == b).Select(m => m.Vin));

                reports.SearchVin = b.ToLowerInvariant();
                reports.SearchByVINCommand.Execute(null);
                Assert.Equal(b, reports.VehicleHistoryModels.Single().Vin);
                reports.SearchVin = "";
                reports.SearchByVINCommand.Execute(null);

                reports.SelectedDateFilter = Strings.Vehicle_History_Window_Filter_Last_30_Days;
                Assert.Equal(Strings.Vehicle_History_Window_Filter_Last_30_Days, reports.SelectedDateFilter);
                Assert.Contains(reports.VehicleHistoryModels, m => m.Vin == a);
                reports.StartDate = DateTime.Now.AddDays(1);
                Assert.Equal(Strings.Vehicle_History_Window_Filter_Range, reports.SelectedDateFilter);
                Assert.Empty(reports.VehicleHistoryModels);
                reports.SelectedDateFilter = Strings.Vehicle_History_Window_Filter_Show_All;

                var navigation = ServiceLocator.GetService<INavigationService>();
                reports.ViewMostRecentActivityLogCommand.Execute(reports.VehicleHistoryModels.Single(m => m.Vin == a));
                Assert.Equal(a, ((ActivityLogViewModel)navigation.CurrentlyDisplayedScreen).VIN);
                reports.ViewAllReportsCommand.Execute(reports.VehicleHistoryModels.Single(m => m.Vin == a));
                var byVin = (SavedReportsVinViewModel)navigation.CurrentlyDisplayedScreen;
                Assert.Equal(2, byVin.VehicleHistoryModelItems.Count);
                byVin.DeleteReportCommand.Execute(byVin.VehicleHistoryModelItems[0]);
                Assert.Single(byVin.VehicleHistoryModelItems);

                reports.DeleteReportsCommand.Execute(reports.VehicleHistoryModels.Where(m => m.Vin == a).ToList());
                Assert.DoesNotContain(reports.VehicleHistoryModels, m => m.Vin == a);
                Assert.Contains(reports.VehicleHistoryModels, m => m.Vin == b);
            }
            finally
            {
                log.DeleteAllActivityLog(a);
                log.DeleteAllActivityLog(b);
                modules.Vin = before;
            }
        }

        [Fact]
        public void SavedReportsListTheVehiclesOnDiskAfterANewStartAndANewSession()
        {
            var modules = ServiceLocator.GetService<IModuleService>();
            var started = ServiceLocator.GetService<IActivityLogService>();
            var before = modules.Vin;
            string a = "SNA" + Guid.NewGuid().ToString("N").Substring(0, 8), b = "SNB" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var client = ServiceLocator.GetService<Xvds.IXvdsClient>();
            var storage = new VehicleHistoryStorageService(modules, client);
            var log = new ActivityLogService(modules, null, client, null, null, storage, new RecordingService(client, modules, ServiceLocator.GetService<Common.Services.IDatapointService>()));
            try
            {
                modules.Vin = a;
                ServiceLocator.GetService<Common.Services.IVehicleHistoryStorageService>().CreateSession();
                // A new start: a new activity log over the files on disk, initialised as App.OnStartup does.
                SimpleIoc.Default.Unregister<IActivityLogService>();
                SimpleIoc.Default.Register<IActivityLogService>(() => log);
                log.Initialize();
                var reports = new SavedReportsViewModel();
                Assert.Contains(reports.VehicleHistoryModels, m => m.Vin == a);

                modules.Vin = b;
                storage.CreateSession(); // as on connect
                Assert.Contains(reports.VehicleHistoryModels, m => m.Vin == b);
            }
            finally
            {
                log.DeleteAllActivityLog(a);
                log.DeleteAllActivityLog(b);
                modules.Vin = before;
                SimpleIoc.Default.Unregister<IActivityLogService>();
                SimpleIoc.Default.Register<IActivityLogService>(() => started);
            }
        }
    }
}
