using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View.Dialogs;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Collects calibration datapoints into per-module test lists and works out whether programming
    /// is required or a calibration can be selected.
    /// </summary>
    public class CalibrationsViewModel : ViewModelBase
    {
        private readonly IXvdsClient _xvdsClient;
        private readonly IConnectionService _connectionService;
        private readonly IModuleService _moduleService;
        private readonly IGuiExtensionService _guiExtensionService;
        private readonly IAccessLevelService _accessLevelService;
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private RelayCommand _programCommand;
        private RelayCommand<TestModel> _calibrationSelectedCommand;
        private TestModel _selectedTestModel;
        private bool _calibrationSelectable;
        private bool _programmingRequired;
        private bool _calibrationsAvailable;
        private readonly ObservableCollection<ModuleModel> _moduleModels;

        public bool CalibrationsAvailable
        { get { return _calibrationsAvailable; } set { _calibrationsAvailable = value; } }

        public RelayCommand ViewActivatedCommand => _viewActivatedCommand ?? (_viewActivatedCommand = new RelayCommand(
            () =>
            {
                // A module is offered if any of its tests is at or below Participant level.
                // Internal users see every module.
                var selectableModuleModels = _moduleModels.Where(module => module.Tests.Count == 0 || module.Tests.Any(test => test.AccessLevel <= AccessLevel.Lite || _accessLevelService.ToolAccessLevel.IsInternalUser()));
                foreach (var moduleModel in selectableModuleModels)
                {
                    var module = _xvdsClient.Modules.FirstOrDefault(mod => mod.ShortName == moduleModel.ShortName);
                    // Each client module matching a model must exist, because the lookup result is
                    // used without a null check. The handler is removed again in
                    // ViewDeactivatedCommand.
                    module.DatapointReceived += Module_DatapointReceived;

                    // ReSharper disable once UseObjectOrCollectionInitializer - Being able to debug is more important in this case from readability.
                    var datapointArgs = new DatapointsArgs();
                    datapointArgs.Datapoints = module.Datapoints.Where(d =>
                    {
                        var accessLevelChecker = new DatapointAccessLevelChecker(d);
                        return accessLevelChecker.AccessLevel <= AccessLevel.Lite || _accessLevelService.ToolAccessLevel.IsInternalUser();
                    }).ToList();
                    // Passes the module's current datapoints through the same handler as live
                    // events, so the lists are filled without waiting for the next update.
                    Module_DatapointReceived(module, datapointArgs);

                }
                UpdateIsProgrammingRequired();
            }));

        public RelayCommand ViewDeactivatedCommand => _viewDeactivatedCommand ?? (_viewDeactivatedCommand = new RelayCommand(
            () =>
            {
                // Unsubscribes from every client module, not only the ones subscribed on
                // activation. Removing a handler that was never added has no effect.
                foreach (var module in _xvdsClient.Modules)
                    module.DatapointReceived -= Module_DatapointReceived;
            }));

        public ObservableCollection<ModuleModel> ModuleModels => _moduleModels;
        public TestModel SelectedTestModel { get; set; }
        /// <summary>
        /// Programming can run only when it is required and the main toolbar reports a live
        /// connection.
        /// </summary>
        public RelayCommand ProgramCommand => _programCommand ?? (_programCommand = new RelayCommand(DoProgrammingSequence, () => ProgrammingRequired && ViewModelLocator.ViewModel<MainToolbarViewModel>().Connected));
        public RelayCommand<TestModel> CalibrationSelectedCommand => _calibrationSelectedCommand ?? (_calibrationSelectedCommand = new RelayCommand<TestModel>(model =>
            {
                try
                {
                    // Any exception raised while showing the dialog is written to debug output and
                    // swallowed, so the command never throws to the view. The chosen calibration waits to be programmed.
                    model.State = Constants.CalibrationStates.Pending;
                    UpdateIsProgrammingRequired();
                    DialogService.Show(new CautionScreenViewModel(Strings.Caution, model.Description), nameof(Caution));
                }
                catch (Exception e)
                {
                    // Let's try to get some diagnostic information around this exception.
                    Debug.Print("Captured an exception in the CalibrationSelectedCommand handler!");
                    Debug.Print("Type: {0}", e.GetType().Name);
                    Debug.Print("Message: {0}", e.Message);
                    Debug.Print("StackTrace: {0}", e.StackTrace);
                }
            }));
        public bool ProgrammingRequired => _programmingRequired;

        /// <summary>
        /// The editor of the calibration the module asks a value for while programming.
        /// </summary>
        public object PluginView { get; private set; }
        public bool CalibrationSelectable => _calibrationSelectable;

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            var module = (IXvdsModule)sender;
            // Only datapoints of the calibration type become tests.
            foreach (var datapoint in ((e as DatapointsArgs)?.Datapoints ?? new[] { e.Datapoint }).Where(d => d?.Category?.Type == XvdsCategoryType.Programmable))
            {
                // The value shown is read from the module when the screen is shown; a received datapoint brings its own.
                if (e is DatapointsArgs)
                    datapoint.UpdateAttributes(DatapointAttributes.All);
                TestModel.GetAsCalibrationModel(datapoint).DatapointModel.UpdateDatapointValue(datapoint);
                var moduleModel = _moduleModels.FirstOrDefault(m => m.ShortName == module.ShortName);
                // Tests are added only while the calibration panel is the active panel. In any
                // other panel the datapoints are ignored.
                if (moduleModel != null && ViewModelLocator.GetPanelType() == (int)EditPanelType.CalibrationPanel && !moduleModel.Tests.Contains(TestModel.GetAsCalibrationModel(datapoint)))
                {
                    moduleModel.Tests.Add(TestModel.GetAsCalibrationModel(datapoint));
                }
            }
        }

        private void DoProgrammingSequence()
        {
            // Each module with changed calibrations programs them on its own thread; a module that does not
            // program them leaves them pending. The module's prompt for a calibration's value opens its editor,
            // which answers the prompt.
            foreach (var module in _xvdsClient.Modules.Where(m => m.Datapoints.Any(d => TestModel.GetAsCalibrationModel(d).DatapointInProgress)).ToList())
            {
                var calibrations = module.Datapoints.Select(TestModel.GetAsCalibrationModel).Where(t => t.DatapointInProgress).ToList();
                calibrations.OnEach(t => t.State = Constants.CalibrationStates.Programming);
                DataInputMessageReceivedEventHandler prompt = (s, e) =>
                {
                    string message = CalibrationPlugin.GetStartMessage(calibrations.Select(t => t.DatapointModel.Datapoint), e);
                    e.Handled = message != null;
                    // The editor, a view, is made on the UI thread (a run without one shows none).
                    if (e.Handled && DispatcherHelper.UIDispatcher != null) DispatcherHelper.UIDispatcher.BeginInvoke((Action)(() => ShowEditor(e.Module, message)));
                };
                module.DataInputMessageReceived += prompt;
                System.Threading.Tasks.Task.Run(() =>
                {
                    bool programmed = _moduleService.ProgramCalibrations(module);
                    module.DataInputMessageReceived -= prompt;
                    PluginView = null;
                    RaisePropertyChanged(nameof(PluginView));
                    calibrations.OnEach(t => t.State = programmed ? Constants.CalibrationStates.Complete : Constants.CalibrationStates.Pending);
                    UpdateIsProgrammingRequired();
                });
            }

            UpdateIsProgrammingRequired();
        }

        /// <summary>
        /// Shows the editor the calibration plugin opens for the start message.
        /// </summary>
        private void ShowEditor(IXvdsModule module, string message)
        {
            var plugin = new CalibrationPlugin { Module = module };
            plugin.DisplayPluginView += (s, e) =>
            {
                PluginView = e.View;
                RaisePropertyChanged(nameof(PluginView));
            };
            plugin.ParseMessage(message);
        }

        /// <summary>
        /// Runs per category over modules whose interface is communicating. Both flags are reset or
        /// set here, so the result reflects only the current datapoints.
        /// </summary>
        private void UpdateIsProgrammingRequired()
        {
            var categories = new List<CategoryModel>();
            _calibrationSelectable = false;
            _programmingRequired = false;
            var checker = new DatapointAccessLevelChecker();
            // Adds one category per test, so duplicates are possible. A blank category falls back
            // to MISCELLANEOUS.
            Action<TestModel> groupByCategory = testModel => categories.Add(new CategoryModel(!string.IsNullOrWhiteSpace(testModel.Category) ? testModel.Category : Strings.Miscellaneous) { Tests = { testModel } });
            Action<CategoryModel> addTestsToCollection = categoryModel =>
            {
                foreach (var moduleInterface in _moduleModels.Where(m => _xvdsClient.Modules.Any(i => i.ShortName == m.ShortName && i.ConnectionStatus == ConnectionStatus.VehicleConnected)))
                {
                    if (moduleInterface != null)
                    {
                        var module = _xvdsClient.Modules.FirstOrDefault(msp => msp.ShortName == moduleInterface.ShortName);
                        // Set by any module with a calibration of any category in progress.
                        _programmingRequired |= module.Datapoints.Any(datapoint => checker.HasDatapointCategory(categoryModel.CategoryName, datapoint) && TestModel.GetAsCalibrationModel(datapoint).DatapointInProgress);

                        // Calibration must be selectable if:
                        //     - We are in a non-complete state
                        //     - We are currently programming
                        //     - We are not currently programming and any of differing values (checking one is enough)
                        if (module.Datapoints.Any(datapoint => checker.HasDatapointCategory(categoryModel.CategoryName, datapoint) && TestModel.GetAsCalibrationModel(datapoint).State != Constants.CalibrationStates.Complete))
                        {
                            _calibrationSelectable = true;
                            break;
                        }
                    }
                }
                // After the datapoint check, any selectable test or test with a datapoint in
                // progress at DorvodorUser level or below also makes calibration selectable.
                // Internal users bypass the level check.
                foreach (var test in categoryModel.Tests.Where(t => t.AccessLevel <= AccessLevel.Engineering || _accessLevelService.ToolAccessLevel.IsInternalUser()))
                {
                    if (test.IsSelectable || test.DatapointInProgress)
                        _calibrationSelectable = true;
                }
            };
            _moduleModels.OnEach(moduleModel => moduleModel.Tests.OnEach(test => test.RefreshSelectability()));
            // Tests whose name repeats within a module are marked as having two datapoints. For
            // example, two tests named "X" both get 2.
            _moduleModels.OnEach(moduleModel => { foreach (var test in moduleModel.Tests.Where(t => moduleModel.Tests.Count(testFilter => testFilter.Name == t.Name) > 1 && t.AccessLevel <= AccessLevel.Engineering)) test.NumberOfDatapoints = 2; });
            // Three or more tests with the same name are also flagged as a parts group. For
            // example, three tests named "X" each get 2 and the parts-group flag.
            _moduleModels.OnEach(moduleModel => { foreach (var test in moduleModel.Tests.Where(t => moduleModel.Tests.Count(testFilter => testFilter.Name == t.Name) > 2 && t.AccessLevel <= AccessLevel.Engineering)) test.IsPartsGroup = true; });
            _moduleModels.OnEach(moduleModel => moduleModel.Tests.OnEach(testModel => groupByCategory(testModel)));
            categories.OnEach(addTestsToCollection);
        }

        public CalibrationsViewModel()
        {
            _xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            _connectionService = ServiceLocator.GetService<IConnectionService>();
            _moduleService = ServiceLocator.GetService<IModuleService>();
            _accessLevelService = ServiceLocator.GetService<IAccessLevelService>();
            _moduleModels = new ObservableCollection<ModuleModel>(_xvdsClient.Modules.Select(m => new ModuleModel(m, false)));
            _connectionService.ModuleInitialized += (s, module) =>
            {
                Action add = () => { if (_moduleModels.All(m => m.Module != module)) _moduleModels.Add(new ModuleModel(module, false)); };
                if (System.Windows.Application.Current != null) System.Windows.Application.Current.Dispatcher.Invoke(add); else add();
            };
        }
    }
}
