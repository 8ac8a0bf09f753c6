/*
 * Shows live values for every connected module, grouped in categories, and lets the user pick rows
 * for recording and graphing, search rows and save picked rows as a custom category. Activating
 * the view rebuilds Modules and subscribes every category; registeredDatapoints then holds each
 * subscribed row that has a datapoint, and OnDatapointReceived pushes incoming values into the
 * matching rows. Categories scrolled in or out of view subscribe or unsubscribe through the
 * category commands, and deactivating the view unsubscribes them all. Messages from the category
 * name dialog and the find window reach this class through the MvvmLight messenger.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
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
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Registration.Api;
using System.Windows;
using System.Windows.Threading;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LiveDataViewModel : ViewModelBase
    {
        private readonly IXvdsClient xvdsClient;
        private readonly IModuleService moduleService;
        private readonly IConnectionService connectionService;
        private readonly IDatapointService datapointService;
        private readonly IRecordingService recordingService;
        private readonly ILogService logService;
        private readonly IAccessLevelService accessLevelService;
        private readonly IQuickListService quickListService;
        private readonly ModuleModel fastModule;
        /// <summary>
        /// Flat list of the categories across all modules, so activation and deactivation can
        /// subscribe or unsubscribe each one without walking the modules.
        /// </summary>
        private readonly List<CategoryModel> categories;
        private readonly ObservableCollection<ModuleModel> modules;
        private RelayCommand viewActivatedCommand;
        private RelayCommand viewDeactivatedCommand;
        private RelayCommand findCommand;
        private RelayCommand printCommand;
        private RelayCommand graphCommand;
        private RelayCommand clearAllCommand;
        private RelayCommand<CategoryModelEventArgs> categoryInViewCommand;
        private RelayCommand<CategoryModelEventArgs> categoryOutOfViewCommand;
        private RelayCommand scrollStartedCommand;
        private RelayCommand scrollStoppedCommand;
        private string graphText;
        private string recordText;
        private double scrollOffset;
        private bool datapointsSelectedForGraphing = false;
        private Guid scrollingTimerTimerKey;
        /// <summary>
        /// Rows currently subscribed, each held once; value updates, recording, graphing, find and
        /// custom categories all work from this list.
        /// </summary>
        private List<DatapointModel> registeredDatapoints;
        /// <summary>
        /// Position of FoundDatapoint within the latest list of find matches.
        /// </summary>
        private int registeredDatapointsIndexer;
        private string scrollMode;
        private bool isSearchMode;

        public LiveDataViewModel()
        {
            xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            moduleService = ServiceLocator.GetService<IModuleService>();
            connectionService = ServiceLocator.GetService<IConnectionService>();
            datapointService = ServiceLocator.GetService<IDatapointService>();
            recordingService = ServiceLocator.GetService<IRecordingService>();
            logService = ServiceLocator.GetService<ILogService>();
            accessLevelService = ServiceLocator.GetService<IAccessLevelService>();
            quickListService = ServiceLocator.GetService<IQuickListService>();
            categories = new List<CategoryModel>();
            Modules = new ObservableCollection<ModuleModel>();
            registeredDatapoints = new List<DatapointModel>();
            GraphText = Strings.Graph;
            RecordText = Strings.StartRecording;
            ViewActivatedCommand = new RelayCommand(OnViewActivated);
            ViewDeactivatedCommand = new RelayCommand(OnViewDeactivated);
            // The find window is shown without blocking and owned by the main window; its
            // CloseAction is that window's Close, so the find view model can shut it.
            FindCommand = new RelayCommand(() =>
            {
                IsSearchMode = true;
                var find = ViewModelLocator.FindDatapointViewModel;
                var window = new View.FindDatapointView { DataContext = find, Owner = Application.Current?.MainWindow };
                find.CloseAction = window.Close;
                window.Show();
            });
            PrintCommand = new RelayCommand(() => ServiceLocator.GetService<IPrintReportService>().Print(PrintReportType.Live));
            GraphCommand = new RelayCommand(() =>
            {
                var graph = ServiceLocator.GetService<INavigationService>().NavigateTo<LiveGraphViewModel>();
                // The graph screen gets the rows checked for graphing at the moment the command
                // runs.
                graph.DataSeries = registeredDatapoints.Where(d => d.IsSelectedForGraph).ToList();
            });
            ClearAllCommand = new RelayCommand(() =>
            {
                foreach (var datapoint in registeredDatapoints)
                {
                    datapoint.IsSelected = false;
                    datapoint.IsSelectedForGraph = false;
                }
                // Set here as well, so the flag also clears when no row is registered and no row
                // handler fires.
                DatapointsSelectedForGraphing = false;
            });
            // The event args carry the category that came into or left the view; only that
            // category's rows change subscription.
            CategoryInViewCommand = new RelayCommand<CategoryModelEventArgs>(e => Subscribe(e.Category, true));
            CategoryOutOfViewCommand = new RelayCommand<CategoryModelEventArgs>(e => Subscribe(e.Category, false));
            ScrollStartedCommand = new RelayCommand(() => scrollMode = nameof(ScrollStartedCommand));
            ScrollStoppedCommand = new RelayCommand(() => scrollMode = null);
            // The category name dialog reports through a notification; only the
            // CategoryNameEntered notification saves a category under the entered name.
            MessengerInstance.Register<NotificationMessage<string>>(this, m =>
            {
                if (m.Notification == EnterCategoryNameViewModel.CategoryNameEntered) SaveCustomCategory(m.Content);
            });
            // The tokens keep next and previous requests apart; Execute hands the find window the
            // text Find returns, or null when nothing matches.
            MessengerInstance.Register<NotificationMessageAction<string>>(this, FindDatapointViewModel.FindNext, m => m.Execute(Find(m.Notification, 1)));
            MessengerInstance.Register<NotificationMessageAction<string>>(this, FindDatapointViewModel.FindPrevious, m => m.Execute(Find(m.Notification, -1)));
        }

        /// <summary>
        /// Asks a name for the rows selected for recording and saves them as a custom category.
        /// </summary>
        public RelayCommand SaveCategoryCommand => new RelayCommand(() => DialogService.Show(new EnterCategoryNameViewModel(), nameof(View.EnterCategoryNameView)));

        /// <summary>
        /// The datapoint the last find stopped at, for the view to bring into sight.
        /// </summary>
        public DatapointModel FoundDatapoint { get; private set; }

        /// <summary>
        /// Lists each module's data categories and the saved custom categories, and subscribes them.
        /// </summary>
        private void OnViewActivated()
        {
            // Clearing first means each activation rebuilds the tree from the client's current
            // modules with new row models.
            Modules.Clear();
            categories.Clear();
            registeredDatapoints.Clear();
            foreach (var module in xvdsClient.Modules)
            {
                var moduleModel = new ModuleModel(module, false) { AccessLevel = accessLevelService.GetAccessLevel(module) };
                moduleModel.Categories = new ObservableCollection<CategoryModel>(
                    module.GetCategories(XvdsCategoryType.DataList).Select(c => new CategoryModel(c, OnDatapointRecordSelected)));
                // Saved custom categories go only into the first module; inserting each at index 0
                // reverses their saved order, so saved A then B shows B, A, then the module's own
                // categories.
                if (Modules.Count == 0)
                {
                    // The callback casts each row to DatapointModel and passes its current
                    // IsSelected, so a saved row joins recording like any other row.
                    foreach (var custom in ServiceLocator.GetService<ICustomCategoryService>().GetSavedCategories(d => OnDatapointRecordSelected((DatapointModel)d, ((DatapointModel)d).IsSelected)))
                    {
                        moduleModel.Categories.Insert(0, custom);
                    }
                }
                Modules.Add(moduleModel);
                categories.AddRange(moduleModel.Categories);
            }
            // Attached here and removed in OnViewDeactivated, so values are taken in only while
            // the view is active.
            xvdsClient.DatapointReceived += OnDatapointReceived;
            foreach (var category in categories)
            {
                Subscribe(category, true);
            }
        }

        private void OnViewDeactivated()
        {
            xvdsClient.DatapointReceived -= OnDatapointReceived;
            foreach (var category in categories)
            {
                Subscribe(category, false);
            }
        }

        private void Subscribe(CategoryModel category, bool subscribe)
        {
            // Rows without a datapoint are skipped, so they never enter registeredDatapoints and
            // never receive values.
            var datapoints = category.Datapoints.Where(d => d.Datapoint != null).ToList();
            if (subscribe)
            {
                // Except skips rows already registered, so a category scrolled into view again
                // adds neither a duplicate row nor a second handler.
                foreach (var datapoint in datapoints.Except(registeredDatapoints).ToList())
                {
                    registeredDatapoints.Add(datapoint);
                    datapoint.PropertyChanged += (s, e) =>
                    {
                        // Any change to a row's graph check recomputes whether at least one
                        // registered row is checked for graphing.
                        if (e.PropertyName == nameof(DatapointModel.IsSelectedForGraph)) DatapointsSelectedForGraphing = registeredDatapoints.Any(d => d.IsSelectedForGraph);
                    };
                }
            }
            else
            {
                // Unsubscribing drops the category's rows from registeredDatapoints, so they stop
                // receiving values and leave find, graph and recording choices.
                registeredDatapoints.RemoveAll(d => datapoints.Contains(d));
            }

            category.Subscribe(datapointService, subscribe);
        }

        private void OnDatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // A value matches on both id and module, so the same id on two modules updates only
            // that module's rows; the matches are copied first so the loop is not disturbed if the
            // list changes during an update.
            foreach (var datapoint in registeredDatapoints.Where(d => d.Id == e.Datapoint.Id && d.Datapoint.Module == e.Datapoint.Module).ToList())
            {
                datapoint.UpdateDatapointValue(e.Datapoint);
            }
        }

        /// <summary>
        /// A row chosen for recording joins the datapoints a recording takes; graphing follows the graph selections.
        /// </summary>
        private void OnDatapointRecordSelected(DatapointModel datapoint, bool selected)
        {
            // Distinct collapses one datapoint checked in several categories, e.g. in a custom
            // category and in its module's own, to one entry; with nothing checked the recording
            // service gets null rather than an empty list.
            var recorded = registeredDatapoints.Where(d => d.IsSelected).Select(d => d.Datapoint).Distinct().ToList();
            recordingService.Datapoints = recorded.Count > 0 ? recorded : null;
        }

        /// <summary>
        /// Saves the rows selected for recording as a custom category of that name.
        /// </summary>
        private void SaveCustomCategory(string name)
        {
            var category = new CategoryModel(name);
            // Grouping on the underlying datapoint keeps one row per datapoint, so a point checked
            // in two categories appears once in the new category.
            foreach (var datapoint in registeredDatapoints.Where(d => d.IsSelected).GroupBy(d => d.Datapoint).Select(g => g.First()))
            {
                // New row models are made, so the custom category's rows are separate from the
                // rows they were copied from.
                category.Datapoints.Add(new DatapointModel(datapoint.Datapoint, OnDatapointRecordSelected));
            }
            ServiceLocator.GetService<ICustomCategoryService>().Save(category);
            // The new category goes to the top of the first module, where OnViewActivated places
            // saved ones; with no modules it is still saved, listed and subscribed.
            Modules.FirstOrDefault()?.Categories.Insert(0, category);
            categories.Add(category);
            Subscribe(category, true);
        }

        /// <summary>
        /// Steps from the last found row to the next (or previous) whose description holds the text; returns the count found.
        /// </summary>
        private string Find(string text, int step)
        {
            // A null or empty search text matches nothing, a row with no description is searched
            // as an empty string, and letter case is ignored.
            var matches = registeredDatapoints.Where(d => !string.IsNullOrEmpty(text) && (d.Description ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            if (matches.Count == 0)
            {
                FoundDatapoint = null;
                return null;
            }
            // With 5 matches and no earlier find, step 1 gives (-1+1+5)%5=0, the first match, and
            // step -1 gives (0-1+5)%5=4, the last; from index 4, step 1 wraps to (4+1+5)%5=0.
            // Adding the count keeps the sum non-negative before the modulo.
            registeredDatapointsIndexer = ((FoundDatapoint == null ? (step > 0 ? -1 : 0) : matches.IndexOf(FoundDatapoint)) + step + matches.Count) % matches.Count;
            FoundDatapoint = matches[registeredDatapointsIndexer];
            // FoundDatapoint raises nothing itself, so it is raised here for the view to bring the
            // row into sight.
            RaisePropertyChanged(nameof(FoundDatapoint));
            // The formatted count text goes back through the messenger callbacks to the find
            // window.
            return string.Format(Strings.FoundXDatapoints, matches.Count);
        }

        public ObservableCollection<ModuleModel> Modules { get; }

        public string GraphText
        {
            get { return graphText; }
            set { Set(ref graphText, value); }
        }

        public string RecordText
        {
            get { return recordText; }
            set { Set(ref recordText, value); }
        }

        public RelayCommand ViewActivatedCommand { get; }

        public RelayCommand ViewDeactivatedCommand { get; }

        public RelayCommand FindCommand { get; }

        public RelayCommand PrintCommand { get; }

        public RelayCommand GraphCommand { get; }

        public RelayCommand ClearAllCommand { get; }

        public RelayCommand<CategoryModelEventArgs> CategoryInViewCommand { get; }

        public RelayCommand<CategoryModelEventArgs> CategoryOutOfViewCommand { get; }

        public RelayCommand ScrollStartedCommand { get; }

        public RelayCommand ScrollStoppedCommand { get; }

        /// <summary>
        /// Only the per-row handler and ClearAllCommand change this flag.
        /// </summary>
        public bool DatapointsSelectedForGraphing
        {
            get { return datapointsSelectedForGraphing; }
            private set { Set(ref datapointsSelectedForGraphing, value); }
        }

        public bool IsSearchMode { get; set; }
    }
}
