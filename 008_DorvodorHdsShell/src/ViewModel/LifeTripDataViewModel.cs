/*
 * Shows the trip datapoints of each connected xVDS module and keeps their values live while the
 * view is active. Activation builds one trip data category per module from the module service and
 * leaves out modules that have no trip datapoints. It then hooks DatapointReceived and subscribes
 * every category. Deactivation unhooks and unsubscribes, then hands the collected datapoints to
 * the activity log as life and trip data. The in-view and out-of-view commands subscribe or
 * unsubscribe a single category as it scrolls into or out of sight.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LifeTripDataViewModel : ViewModelBase
    {
        #region Private Fields
        private readonly IXvdsClient xvdsService;
        private readonly IModuleService moduleService;
        private readonly IConnectionService connectionService;
        private readonly IDatapointService datapointService;
        private readonly ILogService logService;
        private readonly IAccessLevelService accessLevelService;
        /// <summary>
        /// Holds exactly one trip category per listed module: the same objects that appear under
        /// Modules. Both subscription and value matching go through this list.
        /// </summary>
        private readonly List<Models.CategoryModel> categoryModels;
        private readonly ObservableCollection<Models.ModuleModel> modules;

        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        private RelayCommand<Entities.CategoryModelEventArgs> categoryInViewCommand;
        private RelayCommand<Entities.CategoryModelEventArgs> categoryOutOfViewCommand;
        private RelayCommand scrollStartedCommand;
        private RelayCommand scrollStoppedCommand;
        private double scrollOffset;
        private Guid moduleKey;
        #endregion

        public LifeTripDataViewModel()
        {
            xvdsService = ServiceLocator.GetService<IXvdsClient>();
            moduleService = ServiceLocator.GetService<IModuleService>();
            connectionService = ServiceLocator.GetService<IConnectionService>();
            datapointService = ServiceLocator.GetService<IDatapointService>();
            logService = ServiceLocator.GetService<ILogService>();
            accessLevelService = ServiceLocator.GetService<IAccessLevelService>();
            categoryModels = new List<Models.CategoryModel>();
            modules = new ObservableCollection<Models.ModuleModel>();
            ViewActivatedCommand = new RelayCommand(() =>
            {
                // Both lists are rebuilt from scratch on every activation. Data from an earlier
                // activation is therefore not carried over.
                modules.Clear();
                categoryModels.Clear();
                foreach (var module in xvdsService.Modules)
                {
                    var trip = new Models.CategoryModel(Strings.TripData);
                    foreach (var datapoint in moduleService.GetTripDatapoints(module))
                    {
                        datapoint.UpdateDescriptions();
                        trip.Datapoints.Add(new DatapointModel(datapoint, null));
                    }
                    // A module with no trip datapoints gets no entry. As a result, neither Modules
                    // nor categoryModels holds an empty category.
                    if (trip.Datapoints.Count == 0) continue;
                    modules.Add(new Models.ModuleModel(module, false) { Categories = new ObservableCollection<Models.CategoryModel> { trip } });
                    categoryModels.Add(trip);
                }
                xvdsService.DatapointReceived += OnDatapointReceived;
                // Subscription runs only after every module has been built, so each category in
                // the finished list is subscribed exactly once here.
                categoryModels.ForEach(c => c.Subscribe(datapointService, true));
            });
            ViewDeactivatedCommand = new RelayCommand(() =>
            {
                xvdsService.DatapointReceived -= OnDatapointReceived;
                categoryModels.ForEach(c => c.Subscribe(datapointService, false));
                // Takes a snapshot at deactivation time. Each listed module becomes a component
                // with its description, and its trip data is every datapoint of its categories
                // with the values last received.
                ServiceLocator.GetService<IActivityLogService>().AddLifeTripData(modules.Select(m =>
                    new Models.ComponentModel(m.Module, moduleService.GetModuleDescription(m.Module)) { TripData = m.Categories.SelectMany(c => c.Datapoints).ToList() }));
            });
            // Unlike activation, these commands act on a single category, as the view reports it
            // entering or leaving sight.
            CategoryInViewCommand = new RelayCommand<Entities.CategoryModelEventArgs>(e => e.Category.Subscribe(datapointService, true));
            CategoryOutOfViewCommand = new RelayCommand<Entities.CategoryModelEventArgs>(e => e.Category.Subscribe(datapointService, false));
            ScrollStartedCommand = new RelayCommand(() => { });
            ScrollStoppedCommand = new RelayCommand(() => { });
        }

        private void OnDatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Matching on both Id and Module keeps a value from one module off another module's
            // datapoint that has the same id.
            foreach (var datapoint in categoryModels.SelectMany(c => c.Datapoints).Where(d => d.Id == e.Datapoint.Id && d.Datapoint.Module == e.Datapoint.Module).ToList())
            {
                datapoint.UpdateDatapointValue(e.Datapoint);
            }
        }

        #region Public Properties
        public ObservableCollection<Models.ModuleModel> Modules => this.modules;
        #endregion

        #region Commands
        public RelayCommand ViewActivatedCommand { get; }

        public RelayCommand ViewDeactivatedCommand { get; }

        public RelayCommand<Entities.CategoryModelEventArgs> CategoryInViewCommand { get; }

        public RelayCommand<Entities.CategoryModelEventArgs> CategoryOutOfViewCommand { get; }

        public RelayCommand ScrollStartedCommand { get; }

        public RelayCommand ScrollStoppedCommand { get; }
        #endregion
    }
}
