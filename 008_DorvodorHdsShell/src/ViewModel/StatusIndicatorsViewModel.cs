/*
 * Lists the status indicators of each connected xVDS module: the datapoints in its data-list
 * categories that have at least one enumeration. Activation rebuilds the module, category and
 * indicator lists and pairs each indicator with the description of its first enumeration. It then
 * hooks DatapointReceived and subscribes every category; deactivation unhooks and unsubscribes but
 * keeps the lists. Incoming values are matched by id and module against the flat indicator list.
 * Turning search mode on sends the names of the visible categories to a sensor search dialog
 * through the messenger.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using DatapointModel = Dorvodor.Hds.Common.Models.DatapointModel;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The view model for the StatusIndicators view.
    /// </summary>
    public class StatusIndicatorsViewModel : ViewModelBase
    {
        #region Private Fields
        private readonly IAccessLevelService accessLevelService;
        private readonly IConnectionService connectionService;
        private readonly IDatapointService datapointService;
        private readonly IXvdsClient xvdsService;
        private readonly IModuleService moduleService;
        private readonly ILogService logService;

        private readonly List<string> accessLevelCategories;
        /// <summary>
        /// Holds only categories that kept at least one indicator. These are the same objects
        /// listed under EnumeratedModules, so subscribing one here affects what the view shows.
        /// </summary>
        private readonly List<Models.CategoryModel> categoryModels;
        private readonly List<IXvdsDatapoint> datapointsWithoutCategory;

        private RelayCommand<CategoryModelEventArgs> categoryInViewCommand;
        private RelayCommand<CategoryModelEventArgs> categoryOutOfViewCommand;
        private RelayCommand scrollStartedCommand;
        private RelayCommand scrollStoppedCommand;
        private Guid moduleKey;
        /// <summary>
        /// Filled by OnViewActivated with every indicator across all modules. OnDatapointReceived
        /// searches this list when a value arrives.
        /// </summary>
        private List<DatapointModel> enumeratedDatapoints;   // The enumerated datapoints received from XVDS on the DatapointEnumeratedFromModule event.
        private int lastDatapointCount;
        private string categoryHeaderName;
        /// <summary>
        /// Holds one entry per indicator, carrying the description of that indicator's first
        /// enumeration.
        /// </summary>
        private ObservableCollection<StatusIndicatorsDefaultValue> datapointsWithoutDefaultFiller;
        private ObservableCollection<ModuleModel> enumeratedModules;
        private bool isSearchMode;
        private RelayCommand findCommand;
        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        #endregion
        public StatusIndicatorsViewModel()
        {
            accessLevelService = ServiceLocator.GetService<IAccessLevelService>();
            connectionService = ServiceLocator.GetService<IConnectionService>();
            datapointService = ServiceLocator.GetService<IDatapointService>();
            xvdsService = ServiceLocator.GetService<IXvdsClient>();
            moduleService = ServiceLocator.GetService<IModuleService>();
            logService = ServiceLocator.GetService<ILogService>();
            accessLevelCategories = new List<string>();
            categoryModels = new List<Models.CategoryModel>();
            datapointsWithoutCategory = new List<IXvdsDatapoint>();
            enumeratedDatapoints = new List<DatapointModel>();
            enumeratedModules = new ObservableCollection<ModuleModel>();
            datapointsWithoutDefaultFiller = new ObservableCollection<StatusIndicatorsDefaultValue>();
            ViewActivatedCommand = new RelayCommand(OnViewActivated);
            // Only unhooks and unsubscribes. The lists keep their contents until the next
            // activation clears them.
            ViewDeactivatedCommand = new RelayCommand(() =>
            {
                xvdsService.DatapointReceived -= OnDatapointReceived;
                categoryModels.ForEach(c => c.Subscribe(datapointService, false));
            });
            CategoryInViewCommand = new RelayCommand<CategoryModelEventArgs>(e => e.Category.Subscribe(datapointService, true));
            CategoryOutOfViewCommand = new RelayCommand<CategoryModelEventArgs>(e => e.Category.Subscribe(datapointService, false));
            ScrollStartedCommand = new RelayCommand(() => { });
            ScrollStoppedCommand = new RelayCommand(() => { });
            // Goes through the IsSearchMode setter, so every use sends a fresh search message.
            FindCommand = new RelayCommand(() => IsSearchMode = true);
        }

        /// <summary>
        /// Lists, per module and data category, the enumerated datapoints: the status indicators; each rests at its
        /// first enumeration.
        /// </summary>
        private void OnViewActivated()
        {
            // All four lists are cleared so that a repeated activation does not duplicate modules
            // or indicators.
            enumeratedModules.Clear();
            categoryModels.Clear();
            enumeratedDatapoints.Clear();
            datapointsWithoutDefaultFiller.Clear();
            foreach (var module in xvdsService.Modules)
            {
                // The module model starts with an empty category list and is kept at the end only
                // if one of its categories survives filtering.
                var moduleModel = new ModuleModel(module, false) { Categories = new ObservableCollection<Models.CategoryModel>() };
                foreach (var category in module.GetCategories(XvdsCategoryType.DataList))
                {
                    var indicators = new Models.CategoryModel(category, null);
                    // The category model comes with its datapoints already filled, and this filter
                    // replaces them. UpdateEnumerations runs inside the predicate so the count is
                    // checked on fresh enumerations, and it runs for every datapoint, including
                    // those dropped. Example: a category of three datapoints where only one has
                    // enumerations keeps one.
                    indicators.Datapoints = new ObservableCollection<DatapointModel>(indicators.Datapoints.Where(d =>
                    {
                        d.Datapoint.UpdateEnumerations();
                        return d.Datapoint.Enumerations.Count > 0;
                    }));
                    // A category left with no indicators is added neither to the module nor to the
                    // subscription list.
                    if (indicators.Datapoints.Count == 0) continue;
                    moduleModel.Categories.Add(indicators);
                    categoryModels.Add(indicators);
                    foreach (var datapoint in indicators.Datapoints)
                    {
                        enumeratedDatapoints.Add(datapoint);
                        // Indexing [0] cannot fail here, because the filter above kept only
                        // datapoints with at least one enumeration.
                        datapointsWithoutDefaultFiller.Add(new StatusIndicatorsDefaultValue(datapoint, datapoint.Datapoint.Enumerations[0].Description));
                    }
                }
                if (moduleModel.Categories.Count > 0) enumeratedModules.Add(moduleModel);
            }
            lastDatapointCount = enumeratedDatapoints.Count;
            // The handler is attached only once all the lists are complete, so every value it
            // receives is matched against the full set.
            xvdsService.DatapointReceived += OnDatapointReceived;
            categoryModels.ForEach(c => c.Subscribe(datapointService, true));
        }

        private void OnDatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Matching on both id and module keeps a value from one module off another module's
            // indicator that has the same id.
            foreach (var datapoint in enumeratedDatapoints.Where(d => d.Id == e.Datapoint.Id && d.Datapoint.Module == e.Datapoint.Module).ToList())
            {
                datapoint.UpdateDatapointValue(e.Datapoint);
            }
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the list of enumerated modules.
        /// </summary>
        public ObservableCollection<ModuleModel> EnumeratedModules
        {
            get { return this.enumeratedModules; }
            set { this.enumeratedModules = value; }
        }

        /// <summary>
        /// Gets or sets the filtered list of datapoints.
        /// </summary>
        public ObservableCollection<StatusIndicatorsDefaultValue> DatapointsWithoutDefaultFiller
        {
            get { return this.datapointsWithoutDefaultFiller; }
            set { this.datapointsWithoutDefaultFiller = value; }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Gets the CategoryInViewCommand.
        /// </summary>
        public RelayCommand<CategoryModelEventArgs> CategoryInViewCommand { get; }

        /// <summary>
        /// Gets the CategoryOutOfViewCommand.
        /// </summary>
        public RelayCommand<CategoryModelEventArgs> CategoryOutOfViewCommand { get; }

        /// <summary>
        /// Gets the ScrollStartedCommand.
        /// </summary>
        public RelayCommand ScrollStartedCommand { get; }

        /// <summary>
        /// Gets the ScrollStoppedCommand.
        /// </summary>
        public RelayCommand ScrollStoppedCommand { get; }

        /// <summary>
        /// Gets FindCommand.
        /// </summary>
        public RelayCommand FindCommand { get; }

        /// <summary>
        /// Gets ViewActivatedCommand.
        /// </summary>
        public RelayCommand ViewActivatedCommand { get; }

        /// <summary>
        /// Gets ViewDeactivatedCommand.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand { get; }
        #endregion
        #region Data bindable properties
        /// <summary>
        /// Gets or sets whether search mode is enabled.
        /// </summary>
        public bool IsSearchMode
        {
            get { return this.isSearchMode; }
            set
            {
                this.isSearchMode = value;
                // Only a change to true sends a message; setting false just stores the flag. The
                // setter raises no change notification.
                if (isSearchMode && this.categoryModels != null)
                {
                    // This is a deferred LINQ query. IsVisible is read when the message receiver
                    // enumerates it, not when the message is sent.
                    var visible = from cm in this.categoryModels
                                  where cm.IsVisible
                                  select cm.CategoryName;
                    SensorSearchDialogMessage message = new SensorSearchDialogMessage(visible);
                    MessengerInstance.Send(message);
                }
            }
        }
        #endregion
    }
}
