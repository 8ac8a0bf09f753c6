using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Models;
using DatapointModel = Dorvodor.Hds.Shell.Models.PlaybackDatapointModel;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.ViewModel.Playback
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/2010/01/ioc-container-servicelocator-what-why-how/
    /// </para>
    /// </summary>
    public partial class PlaybackDataViewModel : ViewModelBase
    {
        private readonly IPlaybackService playbackService;
        private readonly INavigationService navigationService;
        private readonly ISettingsService settingsService;

        private readonly ObservableCollection<ModuleModel> modules;

        /// <summary>
        /// Gets all INVDS Systems.
        /// </summary>
        public ObservableCollection<ModuleModel> Modules
        {
            get
            {
                return modules;
            }
        }

        private string graphText;

        /// <summary>
        /// Gets or sets the text sent to the big plotter 
        /// </summary>
        public string GraphText
        {
            get
            {
                return graphText;
            }

            set
            {
                // The literal "Module" graphs the current selection and leaves the text as it is.
                if (value == "Module")
                {
                    if (GraphCommand.CanExecute(null))
                    {
                        GraphCommand.Execute(null);
                    }

                    return;
                }

                // Only a real change runs the follow-up work. This also ends the recursion when
                // UpdateDatapointSelection writes back the text it just normalised.
                if (value != graphText)
                {
                    graphText = value;

                    // Handle all the event and reorganize the textbox appropriately.
                    UpdateDatapointCheckboxes();

                    // An empty text clears every selection, and any other text only refreshes the
                    // selection state.
                    if (GraphText == string.Empty)
                    {
                        if (ClearAllCommand.CanExecute(null))
                        {
                            ClearAllCommand.Execute(null);
                        }
                    }
                    else
                    {
                        UpdateDatapointsAvailableModels();
                    }
                }
            }
        }

        private RelayCommand viewActivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is activated.
        /// </summary>
        public RelayCommand ViewActivatedCommand
        {
            get
            {
                return viewActivatedCommand ?? (viewActivatedCommand = new RelayCommand(ViewActivated));
            }
        }

        /// <summary>
        /// Handles the ViewActivatedCommand on our view model.
        /// </summary>
        private void ViewActivated()
        {
            // Each subscription here is removed in ViewDeactivated. Activation and deactivation
            // must stay paired, or the handlers are attached more than once.
            playbackService.ParameterReceivedDueToTimestampChanged += PlaybackService_SnapshotParametersReceived;
            playbackService.ParameterReceived += PlaybackService_ParameterReceived;

            navigationService.ModulesLoadingUpdated += ModulesLoadingUpdated;
        }

        private RelayCommand viewDeactivatedCommand;

        /// <summary>
        /// Gets the command to execute when the view is deactivated.
        /// </summary>
        public RelayCommand ViewDeactivatedCommand
        {
            get
            {
                return viewDeactivatedCommand ?? (viewDeactivatedCommand = new RelayCommand(ViewDeactivated));
            }
        }

        /// <summary>
        /// Handles the ViewDeactivatedCommand on our view model.
        /// </summary>
        private void ViewDeactivated()
        {
            playbackService.ParameterReceivedDueToTimestampChanged -= PlaybackService_SnapshotParametersReceived;
            playbackService.ParameterReceived -= PlaybackService_ParameterReceived;

            navigationService.ModulesLoadingUpdated -= ModulesLoadingUpdated;
        }

        private List<DatapointModel> datapointCheckBoxes;

        private RelayCommand graphCommand;

        /// <summary>
        /// This method will start getting the rest of the snapshot when a new snapshot gets loaded via the open command
        /// </summary>
        /// <param name="obj">Event args</param>
        private void Open_SnapshotLoaded(object obj)
        {
            // Only a list of DatapointModel replaces the checkbox source. Any other argument keeps
            // the previous list but still rebuilds modules and selections.
            if (obj is List<DatapointModel> && obj != null)
            {
                datapointCheckBoxes = (List<DatapointModel>)obj;
            }

            UpdateModuleList();
            UpdateDatapointsAvailableModels();
        }

        /// <summary>
        /// Gets the command to execute when we are trying to graph a datapoint.
        /// </summary>
        public RelayCommand GraphCommand
        {
            get
            {
                return graphCommand ?? (graphCommand = new RelayCommand(Graph));
            }
        }

        private RelayCommand clearAllCommand;

        /// <summary>
        /// Gets the command to execute when clearing out the text box.
        /// </summary>
        public RelayCommand ClearAllCommand
        {
            get
            {
                return clearAllCommand ?? (clearAllCommand = new RelayCommand(ClearAll));
            }
        }

        /// <summary>
        /// The modules marked loading only because another module was loading.
        /// </summary>
        private readonly List<ModuleModel> modulesMarkedLoading = new List<ModuleModel>();

        /// <summary>
        /// Checks the modules for the updated warning flag.
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void ModulesLoadingUpdated(object obj)
        {
            bool modulesLoading = false;

            // If any one module is loading, all of them are marked loading. If none is (the ones
            // marked here not counted), all are cleared.
            foreach (ModuleModel m in Modules)
            {
                if (m.IsLoading && !modulesMarkedLoading.Contains(m))
                {
                    modulesLoading = true;
                }
            }

            if (modulesLoading)
            {
                foreach (ModuleModel moduleModel in Modules)
                {
                    if (!moduleModel.IsLoading)
                        modulesMarkedLoading.Add(moduleModel);
                    moduleModel.IsLoading = true;
                }
            }
            else
            {
                modulesMarkedLoading.Clear();
                foreach (ModuleModel moduleModel in Modules)
                {
                    moduleModel.IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Graph the update datapoints which pushes the datapoints to the plotter and readout window.
        /// </summary>
        private void Graph()
        {
            List<DatapointsAvailableModel> datapointsAvailableModels = GetDatapointsAvailableModelFromText(GraphText);
            navigationService.GraphDatapointsAvailableModels(datapointsAvailableModels);
        }

        /// <summary>
        /// Set while UpdateDatapointsAvailableModels runs, so that GraphText changes made during
        /// that pass do not re-enter UpdateDatapointCheckboxes.
        /// </summary>
        private bool datapointsAreGettingSelectedFromPopup;

        /// <summary>
        /// Gets or sets if datapoints are still getting added to the datapoints available model or not
        /// </summary>
        public bool DatapointsSelectedForGraphing { get; set; }

        /// <summary>
        /// Update the datapoint checkboxes from the graphText. This event should only be fired externally from the PlaybackComboBox having a datapoint selected.
        /// </summary>
        private void UpdateDatapointCheckboxes()
        {
            // Skips the update while the selection is being rebuilt from the popup, or while
            // graphing selection is turned off.
            if (datapointsAreGettingSelectedFromPopup)
            {
                return;
            }

            if (!DatapointsSelectedForGraphing)
            {
                return;
            }

            UpdateDatapointSelection();
        }

        private void UpdateDatapointSelection()
        {
            // The text is split on ";" and empty entries are kept. For example, "A; B;" becomes
            // ["A", " B", ""], and each entry is trimmed before it is compared.
            List<string> datapoints = (GraphText ?? string.Empty).Split(new string[] { ";" }, StringSplitOptions.None).ToList();
            List<string> processedDatapoints = new List<string>();

            // Every checkbox is reset first, so only datapoints named in the current text end up
            // selected.
            foreach (DatapointModel datapointCheckBox in datapointCheckBoxes)
            {
                datapointCheckBox.IsSelected = false;
                datapointCheckBox.IsDisabled = false;

                foreach (string datapoint in datapoints)
                {
                    if (datapointCheckBox.ToSaveString() == datapoint.Trim())
                    {
                        datapointCheckBox.IsSelected = true;
                        processedDatapoints.Add(datapoint.Trim());
                        break;
                    }
                }
            }

            // Remove any un-processed (invalid) datapoints
            bool hasItemForRemoval = false;
            // Names with no matching checkbox are dropped one per pass, because a List cannot be
            // modified while it is being enumerated. Empty entries are never removed, and the
            // no-removal check ends the loop for them.
            while (datapoints.Intersect(processedDatapoints).Count() < datapoints.Count)
            {
                hasItemForRemoval = false;
                foreach (string datapoint in datapoints)
                {
                    if (!processedDatapoints.Contains(datapoint.Trim()) && datapoint.Trim() != string.Empty)
                    {
                        datapoints.Remove(datapoint);
                        hasItemForRemoval = true;
                        break;
                    }
                }

                if (!hasItemForRemoval)
                {
                    break;
                }
            }

            StringBuilder datapointsText = new StringBuilder();
            for (int i = 0; i < datapoints.Count; ++i)
            {
                datapointsText.Append(datapoints[i]);
                if (i != datapoints.Count - 1)
                {
                    // A lone empty entry produces empty text rather than a stray ";".
                    if (datapoints.Count == 1 && datapoints[0] == string.Empty)
                    {
                        break;
                    }

                    datapointsText.Append(";");
                }
            }

            // Writing the cleaned text back goes through the setter again, but it does nothing
            // further unless the text actually changed.
            GraphText = datapointsText.ToString();
        }

        /// <summary>
        /// Update the datapoint checkboxes from the graphText. This event should only be fired externally from the PlaybackComboBox having a datapoint selected.
        /// </summary>
        private void UpdateDatapointsAvailableModels()
        {
            datapointsAreGettingSelectedFromPopup = true;

            GetDatapointsAvailableModelFromText(GraphText);

            datapointsAreGettingSelectedFromPopup = false;
        }

        /// <summary>
        /// Gets a list of DatapointsAvailableModels from
        /// a text that we receive.
        /// </summary>
        /// <param name="graphText">Graph text containing data to be parsed</param>
        /// <returns>List of DatapointsAvailableModels</returns>
        private List<DatapointsAvailableModel> GetDatapointsAvailableModelFromText(string graphText)
        {
            List<DatapointsAvailableModel> datapointsAvailableModels = new List<DatapointsAvailableModel>();

            // Refreshes the selection from GraphText first. The graphText parameter itself is not
            // read in this method.
            UpdateDatapointSelection();

            foreach (DatapointModel datapoint in datapointCheckBoxes)
            {
                bool hasDatapoints = true;

                if (datapoint.IsSelected)
                {
                    // Selected datapoints are grouped by module title, so each title gets exactly
                    // one model, holding its datapoints in checkbox order.
                    DatapointsAvailableModel currentlySelected = datapointsAvailableModels.FirstOrDefault(val => val.Title == datapoint.TranslationModule);

                    if (currentlySelected == null)
                    {
                        hasDatapoints = false;
                        currentlySelected = new DatapointsAvailableModel()
                        {
                            Title = datapoint.TranslationModule,
                            Datapoints = new ObservableCollection<DatapointModel>()
                        };
                    }

                    currentlySelected.Datapoints.Add(datapoint);

                    if (!hasDatapoints)
                    {
                        datapointsAvailableModels.Add(currentlySelected);
                    }
                }
            }

            foreach (DatapointsAvailableModel model in datapointsAvailableModels)
            {
                foreach (DatapointModel datapoint in model.Datapoints)
                {
                    // The value at the current frame is fetched for each grouped datapoint. A
                    // datapoint whose ID the service cannot resolve would fail here.
                    SnapshotParameter parameter = playbackService.GetSnapshotParameter(datapoint.ID);
                    datapoint.CurFramePosition = parameter.DatapointValue;
                }

                UpdateAverage(model);
            }

            return datapointsAvailableModels;
        }

        /// <summary>
        /// Clears the selected states of every item in the back end data.
        /// </summary>
        private void ClearAll()
        {
            // Clear the compiled DatapointAvailableModels that will be pushed to the graph.
            List<DatapointsAvailableModel> datapointsAvailableModels = new List<DatapointsAvailableModel>();

            // Clear the collective datapoints
            foreach (DatapointModel datapoint in datapointCheckBoxes)
            {
                datapoint.IsDisabled = false;
                datapoint.IsSelected = false;
                datapoint.ShowDeleteIcon = false;
            }

            // Clear the module datapoints
            foreach (ModuleModel moduleModel in Modules)
            {
                foreach (DatapointsAvailableModel model in moduleModel.DatapointsAvailableModels)
                {
                    foreach (DatapointModel datapoint in model.Datapoints)
                    {
                        datapoint.IsDisabled = false;
                        datapoint.IsSelected = false;
                        datapoint.ShowDeleteIcon = false;
                    }
                }
            }

            // Setting the text to empty also runs the setter. The setter calls ClearAll again, but
            // on the second pass GraphText is unchanged, so the recursion stops.
            GraphText = string.Empty;

            // An empty list is sent on purpose so the plotter drops every graphed datapoint.
            navigationService.GraphDatapointsAvailableModels(datapointsAvailableModels);
        }

        /// <summary>
        /// Gets and sorts the module list based on number of fault codes
        /// </summary>
        private void UpdateModuleList()
        {
            List<SnapshotParameter> parameters = playbackService.GetSnapshotParameters();
            if (parameters != null && Modules.Count == 0)
            {
                foreach (SnapshotModule snapshotModule in playbackService.Modules)
                {
                    Modules.Add(new ModuleModel(snapshotModule) { TranslationString = snapshotModule.ShortName });
                }
            }

            LoopThroughParametersAndUpdateModule(parameters);

            // Sort the modules by the number of datapoints
            foreach (ModuleModel module in Modules)
            {
                // Groups inside each module are ordered alphabetically by title, using the
                // culture-sensitive CompareTo.
                module.DatapointsAvailableModels.Sort(delegate (DatapointsAvailableModel c1, DatapointsAvailableModel c2) { return c1.Title.CompareTo(c2.Title); });
            }

            navigationService.UpdateLeftModuleListBoxSourceWithModules(this.Modules);
        }

        /// <summary>
        /// Loops through each module and updates count for that in the module list
        /// </summary>
        /// <param name="parameters">List of ScannedParameters</param>
        private void LoopThroughParametersAndUpdateModule(List<SnapshotParameter> parameters)
        {
            // With no parameters, the existing module contents are left untouched.
            if (parameters == null || parameters.Count == 0)
            {
                return;
            }

            // The unit system is read once per load, so units are fixed at the time the snapshot
            // is opened.
            bool isMetric = settingsService?.UseMetricUnits == true;

            foreach (SnapshotParameter parameter in parameters)
            {
                int result = 0;
                int unitAddress;
                ModuleModel module;
                // As with faults, the parsed unit address is the index into Modules, and an
                // address that does not parse falls back to the first module.
                if (int.TryParse(parameter.UnitAddress, out result))
                {
                    unitAddress = result;
                    module = Modules[unitAddress];
                }
                else
                {
                    module = Modules[0];
                }

                DatapointModel datapointToAdd = new DatapointModel()
                {
                    ID = parameter.ParameterNumber,
                    TranslationModuleDescription = parameter.UnitDescription,
                    TranslationModule = GetStandardizedUnitName(module.TranslationString),
                    TranslationString = parameter.FaultDescription,
                    Units = DorvodorDataFunctions.GetUnits(parameter.ParameterType, isMetric)
                };

                // Datapoints with the same standardised module name share one group inside the
                // module.
                DatapointsAvailableModel moduleDatapointModel = module.DatapointsAvailableModels.FirstOrDefault(val => val.Title == datapointToAdd.TranslationModule);

                if (moduleDatapointModel == null)
                {
                    moduleDatapointModel = new DatapointsAvailableModel()
                    {
                        Title = datapointToAdd.TranslationModule,
                        Datapoints = new ObservableCollection<DatapointModel>()
                    };

                    module.DatapointsAvailableModels.Add(moduleDatapointModel);
                }

                moduleDatapointModel.Datapoints.Add(datapointToAdd);
            }
        }

        /// <summary>
        /// Gets string version of a module based off of the formatted headers.
        /// </summary>
        /// <param name="module">module name string</param>
        /// <returns>Std version of module string</returns>
        private string GetStandardizedUnitName(string module)
        {
            // Known keys are mapped to their formatted headers. Any other key gets a "Module_"
            // prefix, so "Module_xyz" becomes "Module_Module_xyz".
            switch (module)
            {
                case "Module_aftertreatment": return "Module_Aftertreatment";
                case "Module_boostControl": return "Module_BoostControl";
                case "Module_loadShedding": return "Module_LoadTest";
                case "Module_cylinderBalance": return "Module_Cylinder";
                case "Module_dpf": return "Module_DPF";
                case "Module_egrValves": return "Module_EGRValves";
                case "Module_engine": return "Module_Engine";
                case "Module_extended_engine": return "Module_ExtendedEngine";
                case "Module_fuelControl": return "Module_FuelControl";
                case "Module_idleControl": return "Module_IdleControl";
                case "Module_nox": return "Module_NOx";
                case "Module_po": return "Module_PO";
                case "Module_po_exhaust": return "Module_PO_Exhaust";
                case "Module_po_intake": return "Module_PO_Intake";
                case "Module_aux": return "Module_AUX";
                default: return "Module_" + module;
            }
        }

        /// <summary>
        /// Get every Average value for datapoints and updates the models they are associated with
        /// </summary>
        /// <param name="model">DataPointAvailableModel to be associated with our datapoints for average values</param>
        private void UpdateAverage(DatapointsAvailableModel model)
        {
            foreach (DatapointModel datapoint in model.Datapoints)
            {
                // The mean covers frames from 0 up to and including the current frame. At frame 9,
                // for example, the end argument is 10.
                datapoint.Average = playbackService.GetMean(datapoint, 0, playbackService.GetCurrentFrame() + 1);
            }
        }

        public PlaybackDataViewModel()
        {
            playbackService = ServiceLocator.Current.GetInstance<IPlaybackService>();
            navigationService = ServiceLocator.Current.GetInstance<INavigationService>();
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();

            modules = new ObservableCollection<ModuleModel>();
            datapointCheckBoxes = new List<DatapointModel>();

            // Registers the callback that runs when a snapshot is opened. That callback is what
            // fills the modules and checkboxes.
            playbackService.SetOpenSnapshotCommandSnapshotLoadedCommand(Open_SnapshotLoaded);
            playbackService.PlaybackStarted += (s, e) => Modules.Clear(); // the load that follows fills the playing recording's rows
        }

        /// <summary>
        /// After a seek the chosen datapoints show their values and means at the new time.
        /// </summary>
        private void PlaybackService_SnapshotParametersReceived(object sender, List<SnapshotParameter> parameters)
        {
            UpdateDatapointsAvailableModels();
            parameters.ForEach(ShowValue);
            Modules.SelectMany(m => m.DatapointsAvailableModels).ToList().ForEach(UpdateAverage);
        }

        /// <summary>
        /// While playing, each parameter the player reports shows in its row.
        /// </summary>
        private void PlaybackService_ParameterReceived(object sender, SnapshotParameterReceivedEventArgs e)
        {
            ShowValue(e.Parameter);
        }

        /// <summary>
        /// Writes the parameter's value to the rows shown for it.
        /// </summary>
        private void ShowValue(SnapshotParameter parameter)
        {
            foreach (DatapointModel row in Modules.SelectMany(m => m.DatapointsAvailableModels).SelectMany(g => g.Datapoints)
                .Where(d => d.ID == parameter.ParameterNumber && d.TranslationModuleDescription == parameter.UnitDescription))
            {
                row.CurFramePosition = parameter.DatapointValue;
            }
        }
    }
}
