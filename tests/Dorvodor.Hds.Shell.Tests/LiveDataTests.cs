using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The live data screens on the engine stand-in: categories, record and graph selection, find, custom categories,
    /// life/trip data, status indicators and tests.
    /// </summary>
    [Collection("Shell")]
    public class LiveDataTests : EngineTests
    {
        public LiveDataTests()
        {
            ConnectEngine();
        }

        [Fact]
        public void LiveDataListsCategoriesRecordsSelectedRowsFindsAndSavesCustomCategories()
        {
            var liveData = new LiveDataViewModel();
            liveData.ViewActivatedCommand.Execute(null);
            var rows = liveData.Modules.SelectMany(m => m.Categories).SelectMany(c => c.Datapoints).ToList();
            var speed = rows.First(d => d.Id == 101);
            Assert.True(speed.Datapoint.Subscribed);

            speed.IsSelected = true;
            Assert.Same(speed.Datapoint, ServiceLocator.GetService<IRecordingService>().Datapoints.Single());
            liveData.Modules[0].Categories.First(c => c.Datapoints.Contains(speed)).ToggleGraphSelectionCommand.Execute(null);
            Assert.True(liveData.DatapointsSelectedForGraphing);

            var find = new FindDatapointViewModel { FindText = "coolant" };
            find.FindNextCommand.Execute(null);
            Assert.True(find.FoundMatches);
            Assert.Equal(102u, liveData.FoundDatapoint.Id);

            var name = "Mine " + Guid.NewGuid();
            var enter = new EnterCategoryNameViewModel { CategoryName = name };
            enter.SaveCommand.Execute(null);
            Assert.True(enter.IsCloseWindow);
            var again = new EnterCategoryNameViewModel { CategoryName = name };
            again.SaveCommand.Execute(null);
            Assert.Null(again.IsCloseWindow);
            var saved = ServiceLocator.GetService<ICustomCategoryService>().GetSavedCategories(null).Single(c => c.CategoryName == name);
            Assert.Equal(101u, saved.Datapoints.Single().Id);

            liveData.ViewDeactivatedCommand.Execute(null);
            Assert.False(speed.Datapoint.Subscribed);
        }

        [Fact]
        public void LifeTripDataShowsEachModulesTripDatapointsWithTheirValues()
        {
            var lifeTrip = new LifeTripDataViewModel();
            lifeTrip.ViewActivatedCommand.Execute(null);
            var trip = lifeTrip.Modules.SelectMany(m => m.Categories).SelectMany(c => c.Datapoints).First(d => d.Id == 105);
            Assert.True(trip.Datapoint.Subscribed);
            for (int i = 0; i < 100 && string.IsNullOrEmpty(trip.ValueWithUnit); i++) Thread.Sleep(50);
            Assert.False(string.IsNullOrEmpty(trip.ValueWithUnit));

            lifeTrip.ViewDeactivatedCommand.Execute(null);
            Assert.False(trip.Datapoint.Subscribed);
        }

        [Fact]
        public void StatusIndicatorsAreTheEnumeratedDatapointsAndSearchOffersTheirCategories()
        {
            var status = new StatusIndicatorsViewModel();
            status.ViewActivatedCommand.Execute(null);
            var fan = status.DatapointsWithoutDefaultFiller.First();
            Assert.Equal(104u, fan.Datapoint.Id);
            Assert.Equal(fan.Datapoint.Datapoint.Enumerations[0].Description, fan.DefaultValue);
            Assert.DoesNotContain(status.DatapointsWithoutDefaultFiller, d => d.Datapoint.Id == 101);

            SensorSearchDialogMessage search = null;
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<SensorSearchDialogMessage>(this, m => search = m);
            status.IsSearchMode = true;
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
            Assert.Contains("Engine Data", search.CategoryNames);
            status.ViewDeactivatedCommand.Execute(null);
        }
    }
}
