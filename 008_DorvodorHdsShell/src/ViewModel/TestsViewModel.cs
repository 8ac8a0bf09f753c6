/*
 * Lists tests grouped by category from the client's modules and runs the one the user picks
 * through the GUI extension service. Starting a test can start a recording marked as made for the
 * test, and that recording is stopped when the test ends. A user recording already in progress
 * triggers a caution prompt first. Events from the extension service and from the client's gauge
 * messages go through DispatcherHelper to the UI thread before they touch view state. Turning
 * DisplayPlugin off also clears PluginView, and showing a plugin view turns DisplayPlugin on.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View.Dialogs;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class TestsViewModel : ViewModelBase
    {
        private readonly IXvdsClient _xvdsClient;
        private readonly IConnectionService _connectionService;
        private readonly IModuleService _moduleService;
        private readonly IGuiExtensionService _guiExtensionService;
        private readonly INavigationService _navigationService;
        private readonly IAccessLevelService _accessLevelService;
        private RelayCommand _cancelCommand;
        private RelayCommand<TestModel> _testSelectedCommand;
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private UserControl _pluginControl;
        private string _headerText;
        private bool _isTestRunning;
        private ObservableCollection<TestCategoryModel> _testCategories;
        private TestModel _selectedTestModel;
        private bool _canModifyIndividualTests;
        private bool _displayPlugin;
        private bool _isInfoButtonVisible;

        public TestsViewModel()
        {
            _xvdsClient = ServiceLocator.Current.GetInstance<IXvdsClient>();
            _connectionService = ServiceLocator.Current.GetInstance<IConnectionService>();
            _moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            _guiExtensionService = ServiceLocator.Current.GetInstance<IGuiExtensionService>();
            _navigationService = ServiceLocator.Current.GetInstance<INavigationService>();
            _accessLevelService = ServiceLocator.Current.GetInstance<IAccessLevelService>();
            // The view may be a precondition or a test view. Either way it is shown on the UI
            // thread.
            _guiExtensionService.DisplayPlugin += (s, e) => DispatcherHelper.CheckBeginInvokeOnUI(() => ShowPluginView(e.View));
            _guiExtensionService.TestEnded += (s, e) => DispatcherHelper.CheckBeginInvokeOnUI(OnTestEnded);
            // Gauge messages change the header only while a test runs, in the form "message
            // value+units", e.g. message "Pressure", value 42 and units "psi" give "Pressure
            // 42psi".
            _xvdsClient.GaugeMessageReceived += (s, e) =>
            {
                if (_guiExtensionService.TestRunning)
                    DispatcherHelper.CheckBeginInvokeOnUI(() => HeaderText = string.Format("{0} {1}{2}", e.Message, e.Value, e.Units));
            };
            // Tests are loaded once here and reloaded on each activation when no test is running.
            LoadTests();
        }

        /// <summary>
        /// Shows the view the running test's plugin hands on: its precondition or its test view.
        /// </summary>
        private void ShowPluginView(UserControl view)
        {
            DisplayPlugin = true;
            PluginView = view;
            if (view != null)
            {
                // Removing before adding keeps a single Loaded handler when the same view is shown
                // more than once.
                view.Loaded -= OnPluginViewLoaded;
                view.Loaded += OnPluginViewLoaded;
            }
        }

        /// <summary>
        /// Activates a plugin view each time it is shown, as the shell's own screens are activated when loaded.
        /// </summary>
        private static void OnPluginViewLoaded(object sender, RoutedEventArgs e)
        {
            // A DataContext that is not a ViewModelBase is passed on as null.
            NavigationService.Execute(((FrameworkElement)sender).DataContext as ViewModelBase, "ViewActivatedCommand");
        }

        /// <summary>
        /// A test's end clears the running state and the plugin view, and stops the recording started for the test.
        /// </summary>
        private void OnTestEnded()
        {
            IsTestRunning = false;
            // The IsTestRunning setter raises nothing, so the change is announced here.
            RaisePropertyChanged(() => IsTestRunning);
            if (_selectedTestModel != null)
                _selectedTestModel.IsRunning = false;
            // Setting DisplayPlugin to false also clears PluginView through its setter.
            DisplayPlugin = false;
            HeaderText = null;
            var recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
            // Only a recording started for a test is stopped. A recording the user started keeps
            // running.
            if (recordingService.IsRecording && recordingService.StartRecordingReason == StartRecordingReason.Test)
                recordingService.StopRecording();
        }

        /// <summary>
        /// Lists the test datapoints of each connected module's test categories.
        /// </summary>
        private void LoadTests()
        {
            // Builds one TestCategoryModel for each Tests category of every client module, with
            // one TestModel for each of that category's datapoints.
            _testCategories = new ObservableCollection<TestCategoryModel>(_xvdsClient.Modules
                .SelectMany(m => m.GetCategories(XvdsCategoryType.Tests))
                .Select(c => new TestCategoryModel(c, c.Datapoints.Select(d => new TestModel(d)))));
            // True when any category holds at least one test. TestsAvailable raises no
            // notification of its own, only TestCategoryModels does.
            TestsAvailable = _testCategories.Any(c => c.Tests.Count > 0);
            RaisePropertyChanged(nameof(TestCategoryModels));
        }

        public RelayCommand<TestModel> TestSelectedCommand => _testSelectedCommand ?? (_testSelectedCommand = new RelayCommand<TestModel>(
            model =>
            {
                var recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
                // Caution.ShowDialog returns a nullable bool, and the test runs unless it returns
                // false, so closing the dialog without an answer (null) still runs it.
                if (recordingService.IsRecording)
                {
                    var vm = new CautionScreenViewModel(Strings.Caution, Strings.TestWillNotBeRecorded);
                    var result = new Caution(vm).ShowDialog();
                    // result is false only when the caution is declined, and then no test starts.
                    if (result != false)
                        ExecuteTest(model);
                }
                else
                {
                    ExecuteTest(model);
                }
            }));

        public RelayCommand ViewActivatedCommand => _viewActivatedCommand ?? (_viewActivatedCommand = new RelayCommand(
            () =>
            {
                // The running state is written to the field without notification. While a test
                // runs the list is not rebuilt, so the running TestModel stays in the list.
                _isTestRunning = _guiExtensionService.IsTestRunning;
                if (!_isTestRunning) LoadTests();
            }));

        /// <summary>
        /// Aborts the running test.
        /// </summary>
        public RelayCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(() => _guiExtensionService.AbortTest(), () => IsTestRunning));

        public RelayCommand ViewDeactivatedCommand => _viewDeactivatedCommand ?? (_viewDeactivatedCommand = new RelayCommand(
            () =>
            {

            }));

        public bool TestsAvailable { get; private set;}
        public bool IsTestRunning { get => _isTestRunning; private set => _isTestRunning = value; }
        public string HeaderText { get => _headerText; set => Set(ref _headerText, value); }
        public ObservableCollection<TestCategoryModel> TestCategoryModels => _testCategories;
        public bool DisplayPlugin 
        {
            get 
            {
                return _displayPlugin;
            }
            set 
            {
                // Only a real change does anything, and only the change to false clears
                // PluginView. The property itself raises no change notification.
                if (_displayPlugin != value)
                {
                    _displayPlugin = value;

                    if (_displayPlugin == false)
                        PluginView = null;
                }
            }
        }

        public UserControl PluginView { get => _pluginControl; set => Set(ref _pluginControl, value); }
        /// <summary>
        /// A new command is built on each read. It shows the name and description of the last test
        /// started, and the window's callback does nothing.
        /// </summary>
        public RelayCommand ShowInfoTextCommand => new RelayCommand(() =>
        {
            MessageService.ShowWhiteQueryModalWindow(string.Format(Strings.TestDescription, _selectedTestModel.Name, _selectedTestModel.Description),
                Strings.TestInformationTitle, nameof(Caution), view =>
                {
                });
        });

        /// <summary>
        /// The notification is raised on every assignment, even when the value does not change.
        /// </summary>
        public bool IsInfoButtonVisible 
        { get { return _isInfoButtonVisible; } set { _isInfoButtonVisible = value; RaisePropertyChanged(() => IsInfoButtonVisible); } }

        /// <summary>
        /// Picks the first client test whose name equals the model's name. If no name matches,
        /// nothing runs and the running state is left as it was.
        /// </summary>
        private async void ExecuteTest(TestModel testModel)
        {
            var recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();

            foreach (var test in _xvdsClient.Tests)
            {
                if (test.Name == testModel.Name)
                {
                    // A recording starts only when none is running, the test allows recording, and
                    // the VINs do not conflict: either one is blank or they are equal. For
                    // example, a test VIN "A" and a module VIN "B" give no recording.
                    if (recordingService.IsRecording == false
                    && testModel.CanBeRecorded
                    && (string.IsNullOrWhiteSpace(testModel.Vin) || string.IsNullOrWhiteSpace(_moduleService.Vin) || _moduleService.Vin == testModel.Vin))
                        recordingService.StartRecording(StartRecordingReason.Test);

                    // With no plugin on screen the test is started plainly. With one already
                    // displayed it is started with 200 as a second argument, and the view is
                    // polled for.
                    if(DisplayPlugin == false)
                    {
                        _guiExtensionService.ExecuteTest(test);
                    }
                    else
                    {
                        _guiExtensionService.ExecuteTest(test, 200);

                        IsInfoButtonVisible = false;

                        testModel.IsRunning = true;
                        PluginView = _guiExtensionService.GetCurrentViewControl();

                        // Polls the service every 100 ms, giving the UI thread back between tries,
                        // until it returns a view.
                        while (PluginView == null)
                        {
                            await Task.Delay(100);

                            PluginView = _guiExtensionService.GetCurrentViewControl();
                        }
                    }
                    
                    // The running state and the selected model are set only after the start path
                    // above has finished, and OnTestEnded and the info text read them.
                    _isTestRunning = true;
                    RaisePropertyChanged(() => IsTestRunning);
                    _selectedTestModel = testModel;
                    break;
                }
            }
        }
    }

}
