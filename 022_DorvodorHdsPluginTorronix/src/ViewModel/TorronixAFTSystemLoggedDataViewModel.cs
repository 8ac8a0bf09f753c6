/*
 * Runs the exhaust aftertreatment logged-data test and shows the module's parameters in six
 * tables. The table selector controls which of four of those tables is visible. A start message
 * from the module names the test, its datapoint and six category ids. Each category fills one
 * table, and the test's execution-status datapoint is kept back for failure text. After that,
 * datapoint-received events update the matching row models. Success, failure, extended and error
 * messages drive the Start/Stop label, the buttons and the progress text. Quit unsubscribes from
 * the module and writes a vehicle history entry.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class TorronixAFTSystemLoggedDataViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Set from the start message. The failure handler and the SetStartButtonLabel handler use
        /// it to choose the failure text and whether Quit follows Start.
        /// </summary>
        private ProceduralTestId testId;
        /// <summary>
        /// Holds the last execution-status datapoint found across all six categories. If a later
        /// category has none, the earlier value stays. The failure handler reads its value.
        /// </summary>
        private IXvdsDatapoint resultDatapoint;
        /// <summary>
        /// Collects the models of every table in the order they were built. The datapoint-received
        /// handler searches it by id. This class never clears it.
        /// </summary>
        private List<DatapointModel> visibleModels = new List<DatapointModel>();
        /// <summary>
        /// Created on the first Start and kept for later starts of the same screen.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Starts true so the first table shows, matching the default selectedTableIndex of 0.
        /// </summary>
        private bool currentLoggedDataVisible = true;
        private bool regenerationTriggersVisible;
        private bool completionHistoryVisible;
        private bool dpfPressureRegionsVisible;
        private int selectedTableIndex;

        public TorronixAFTSystemLoggedDataViewModel()
        {
            StartText = Resources.Start;
            ProgressText = Resources.PressStartToBegin;
            // Each table starts with an empty collection, so bindings have a list before the start
            // message fills it.
            CurrentLoggedDataTableViewModel = new TorronixTableViewModel
            {
                DatapointList = new ParameterListViewModel
                {
                    SeperatorNeeded = false,
                    Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                },
            };
            AftSystemHistoryTableViewModel = new TorronixTableViewModel
            {
                DatapointList = new ParameterListViewModel
                {
                    SeperatorNeeded = false,
                    Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                },
            };
            LatestCompleteRegenTableViewModel = new TorronixTableViewModel
            {
                DatapointList = new ParameterListViewModel
                {
                    SeperatorNeeded = false,
                    Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                },
            };
            // On the three two-column tables, Key and Value hold the column header text.
            RegenerationTriggersTableViewModel = new TorronixTableViewModel
            {
                Key = "Regeneration Initated",
                Value = "Regeneration Events",
                DatapointList = new ParameterListViewModel
                {
                    SeperatorNeeded = false,
                    Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                },
            };
            CompletionHistoryTableViewModel = new TorronixTableViewModel
            {
                Key = "Completion Percentage",
                Value = "Number of Times",
                DatapointList = new ParameterListViewModel
                {
                    SeperatorNeeded = false,
                    Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                },
            };
            DPFPressureRegionsTableViewModel = new TorronixTableViewModel
            {
                Key = "Pressure Range",
                Value = "Time Spent in Range",
                DatapointList = new ParameterListViewModel
                {
                    SeperatorNeeded = false,
                    Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                },
            };
            // Only in the designer, the first table is replaced with sample rows so the layout can
            // be previewed.
            if (IsInDesignModeStatic)
            {
                CurrentLoggedDataTableViewModel = new TorronixTableViewModel
                {
                    DatapointList = new ParameterListViewModel
                    {
                        SeperatorNeeded = false,
                        Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                        {
                            new DatapointModel()
                            {
                                Description = "Engine Hours Test",
                                ValueWithUnit = "28.4 Hours",
                            },
                            new DatapointModel()
                            {
                                Description = "Engine Distance Test",
                                ValueWithUnit = "543.2 mi",
                            },
                            new DatapointModel()
                            {
                                Description = "Soot Level Test",
                                ValueWithUnit = "0 %",
                            },
                        }
                    },
                    Key = "Key Test",
                    Value = "Value Test",
                };
            }
        }

        public int SelectedTableIndex
        {
            get { return selectedTableIndex; }
            set
            {
                // Visibility is recomputed and notified only when the index really changes.
                if (selectedTableIndex != value)
                {
                    selectedTableIndex = value;
                    UpdateTableVisibility();
                    RaisePropertyChanged("SelectedTableIndex");
                }
            }
        }

        public TorronixTableViewModel CurrentLoggedDataTableViewModel { get; set; }

        public TorronixTableViewModel AftSystemHistoryTableViewModel { get; set; }

        public TorronixTableViewModel LatestCompleteRegenTableViewModel { get; set; }

        public TorronixTableViewModel RegenerationTriggersTableViewModel { get; set; }

        public TorronixTableViewModel CompletionHistoryTableViewModel { get; set; }

        public TorronixTableViewModel DPFPressureRegionsTableViewModel { get; set; }

        // Visibility properties for each table
        public bool CurrentLoggedDataVisible
        {
            get { return currentLoggedDataVisible; }
            set { currentLoggedDataVisible = value; }
        }

        public bool RegenerationTriggersVisible
        {
            get { return regenerationTriggersVisible; }
            set { regenerationTriggersVisible = value; }
        }

        public bool CompletionHistoryVisible
        {
            get { return completionHistoryVisible; }
            set { completionHistoryVisible = value; }
        }

        public bool DPFPressureRegionsVisible
        {
            get { return dpfPressureRegionsVisible; }
            set { dpfPressureRegionsVisible = value; }
        }

        /// <summary>
        /// Index 0 to 3 shows exactly one of the four flagged tables, and any other index hides all
        /// four. The four visibility setters don't raise change notifications, so this method
        /// raises them for all four after setting them. The AFT system history and
        /// latest-complete-regeneration tables have no flag here.
        /// </summary>
        private void UpdateTableVisibility()
        {
            CurrentLoggedDataVisible = selectedTableIndex == 0;
            RegenerationTriggersVisible = selectedTableIndex == 1;
            CompletionHistoryVisible = selectedTableIndex == 2;
            DPFPressureRegionsVisible = selectedTableIndex == 3;

            RaisePropertyChanged("CurrentLoggedDataVisible");
            RaisePropertyChanged("RegenerationTriggersVisible");
            RaisePropertyChanged("CompletionHistoryVisible");
            RaisePropertyChanged("DPFPressureRegionsVisible");
        }

        public override void ParseMessage(string[] fields)
        {
            // An empty message is ignored.
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            // If the first field isn't a number that fits a short, the whole message is ignored.
            if (short.TryParse(fields[0], out short tc))
            {
                switch ((TestCommand)tc)
                {
                    case TestCommand.StartSpecialTest:
                        HandleStartSpecialTestMessage(fields);
                        break;

                    case TestCommand.SpecialTestUpdateSuccess:
                        HandleUpdateSuccess(fields);
                        break;

                    case TestCommand.SpecialTestUpdateFailure:
                        HandleUpdateFailure(fields);
                        break;

                    case TestCommand.TestAppMessageError:
                        HandleSendMessageError(fields);
                        break;

                    // Any other command code is handled as an extended command, which reads the
                    // first field again as its own code.
                    default:
                        HandleExtendedCommand(fields);
                        break;
                }
            } // End if able to convert first field to proper enum
        } // End Method ParseMessage

        /// <summary>
        /// Expected fields: [1] procedural test id, [2] test datapoint id, [3] to [8] category ids
        /// for the current logged data, AFT history, regeneration trigger, latest regeneration,
        /// completion history and DPF pressure tables. A shorter message throws when parsed.
        /// </summary>
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            int i = 1;

            testId = (ProceduralTestId)int.Parse(subString[i++]);
            uint id = uint.Parse(subString[i++]);
            Datapoint = Module.CreateDatapoint(id);
            Datapoint.UpdateDescriptions();

            var primaryCategoryId = int.Parse(subString[i++]);
            var secondaryCategoryId = int.Parse(subString[i++]);
            var triggerCategoryId = int.Parse(subString[i++]);
            var updateCategoryId = int.Parse(subString[i++]);
            var completionCategoryId = int.Parse(subString[i++]);
            var pressureCategoryId = int.Parse(subString[i++]);

            // The order matters for resultDatapoint, which ends up as the status datapoint of the
            // last of these categories that has one.
            GetAssociatedParameters(primaryCategoryId, CurrentLoggedDataTableViewModel);
            GetAssociatedParameters(secondaryCategoryId, AftSystemHistoryTableViewModel);
            GetAssociatedParameters(triggerCategoryId, RegenerationTriggersTableViewModel);
            GetAssociatedParameters(updateCategoryId, LatestCompleteRegenTableViewModel);
            GetAssociatedParameters(completionCategoryId, CompletionHistoryTableViewModel);
            GetAssociatedParameters(pressureCategoryId, DPFPressureRegionsTableViewModel);

            // Subscribed only after every table is built, so updates find their models in
            // visibleModels. OnQuit removes this handler.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
        }

        /// <summary>
        /// Fills the table from the category, titles it with the category description, then takes
        /// out the execution-status datapoints. The last of these is remembered as resultDatapoint.
        /// </summary>
        private void GetAssociatedParameters(int associatedCatId, TorronixTableViewModel tableViewModel)
        {
            PopulateAssociatedParameters(associatedCatId, false, tableViewModel);

            var category = associatedCatId != 0 ? Module.GetCategoryById(associatedCatId) : null;
            tableViewModel.Title = category?.Description;

            var datapointModels = GetAssociatedCategoryDatapoints(associatedCatId);
            // A status datapoint is one whose long description ends with the execution-status
            // resource text, compared case-insensitively in the current culture.
            var resultModels = datapointModels.Where(p => p.Datapoint.LongDescription.EndsWith(Properties.Resources.Executionstatus, System.StringComparison.CurrentCultureIgnoreCase)).ToList();

            if (resultModels?.Count > 0)
            {
                resultDatapoint = resultModels.Last().Datapoint;
            }

            // The status models are removed from the table's rows, so the status is only reported
            // through failure text.
            resultModels.ForEach(p => { tableViewModel.DatapointList.Datapoints.Remove(p); });
        }

        /// <summary>
        /// Retrieves the category from the module with the associated category id
        /// and loads all the datapoints within the category into virtual
        /// datapoint models. It also subscribes to the datapoints it finds.
        /// also will include datapoints from the quicklist if withQuickListData = true
        /// </summary>
        /// <param name="associatedCategoryId">Id of the category that contains
        /// the datapoints associated with the procedural test.</param>
        private void PopulateAssociatedParameters(int associatedCategoryId, bool withQuickListData, TorronixTableViewModel tableViewModel)
        {
            // The quick-list datapoints of this module come first, followed by category datapoints
            // not already listed. In this class the quick list is never requested, so only the
            // category is used.
            List<IXvdsDatapoint> datapoints = new List<IXvdsDatapoint>();
            // store quicklist datapoints
            if (withQuickListData)
            {
                var quickListService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IQuickListService>();
                if (quickListService.QuickList != null)
                {
                    datapoints.AddRange(quickListService.QuickList.Where(dp => dp.Module == Module));
                }
            }

            // A category id of 0 means the table gets no datapoints.
            if (associatedCategoryId != 0)
            {
                // append associated datapoints after
                var category = Module.GetCategoryById(associatedCategoryId);
                // An unknown category gives null here, which leaves the list empty.
                var catDatapoints = category?.GetDatapoints(DatapointAttributes.Value | DatapointAttributes.Description, true, true);

                if (catDatapoints != null && catDatapoints.Count > 0)
                {
                    // append associated datapoints after
                    datapoints.AddRange(catDatapoints.Except(datapoints));
                }
            }


            // Descriptions, units and values are refreshed before the models are built, so each
            // row shows current text.
            foreach (var datapoint in datapoints)
            {
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.Units | DatapointAttributes.Value | DatapointAttributes.Description);
            }

            // The base class's subscription list is shared by all six tables and grows with each
            // call.
            DatapointsSubscribed.AddRange(datapoints);

            var datapointModels = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>();
            for (int i = 0; i < datapoints.Count; i++)
            {
                var model = new DatapointModel(datapoints.ElementAt(i));
                datapointModels.Add(model);
            }

            // This replaces the table's collection instance rather than filling the one made in
            // the constructor.
            tableViewModel.DatapointList.Datapoints = datapointModels;
            // Each table's models are added to the shared update list. A second start message
            // appends them again.
            visibleModels.AddRange(new List<DatapointModel>(datapointModels));
        }

        /// <summary>
        /// This command indicates a special test has successfully completed.
        /// </summary>
        private void HandleUpdateSuccess(string[] subString)
        {
            // Expected fields: [2] result code, [3] optional message. With only three fields the
            // code is read and the message stays empty.
            int i = 2;
            int result = 0;
            if (i < subString.Length)
            {
                result = int.Parse(subString[i++]);
            }

            string resultMessage = string.Empty;
            if (subString.Length >= 4)
            {
                resultMessage = subString[i++];
            }

            QuitTestEnabled = true;

            // Both branches fall back to the test-completed text. Only a result of 0 resets the
            // label to Start.
            if (result == 0)
            {
                StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
                if (string.IsNullOrEmpty(resultMessage))
                {
                    resultMessage = Resources.TestCompleted;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(resultMessage))
                {
                    resultMessage = Dorvodor.Hds.Plugin.Base.Properties.Resources.TestCompleted;
                }
            }

            QuitTestEnabled = true;
            ProgressText = resultMessage;

            // For example, fields ending in "0", "Done" show "Done", label the button Start and
            // disable it. A result of 5 keeps the button state and sends an acknowledgement.
            if (result == 0)
            {
                StartTestEnabled = false;
            }

            // Result codes 1 to 14 get an empty acknowledgement back to the module.
            if ((result > 0) && (result < 15))
            {
                // Send a message to indicate that the upgrade plugin has been notified of the update failure.
                Module.SendMessageResponse(0, string.Empty);
            }
        }

        /// <summary>
        /// Expected fields: [2] result code, [3] optional message.
        /// </summary>
        private void HandleUpdateFailure(string[] subString)
        {
            int i = 2;
            int result = 0;
            if (subString.Length > 2)
            {
                result = int.Parse(subString[i]);
            }

            string resultMessage = string.Empty;
            QuitTestEnabled = true;

            // Message precedence has three steps. A sent message wins. Next, with a known status
            // datapoint and either result 94 or a DPF regeneration test, the text is "<test>
            // <failed with> <status value>". Otherwise non-DPF tests get the generic failed text.
            // A DPF regeneration failure without a status datapoint shows empty text.
            if (subString.Length > 3)
            {
                i++;
                resultMessage = subString[i++];
            }
            else if (resultDatapoint != null && (result == 94 || testId == ProceduralTestId.DPFRegeneration))
            {
                resultDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Description);
                resultMessage = Datapoint.LongDescription + " " + Plugin.Torronix.Properties.Resources.FailedWithColon + " " + resultDatapoint.Value;
            }
            else if (testId != ProceduralTestId.DPFRegeneration)
            {
                resultMessage = Resources.TestFailed;
            }

            QuitTestEnabled = true;
            ProgressText = resultMessage;

            // The injector click test always shows the error-detected text, overriding the message
            // chosen above.
            if (testId == ProceduralTestId.InjectorClickTest)
            {
                ProgressText = Properties.Resources.ErrorDetected;
            }

            // For every result but 14, Start is re-enabled with its Start label. After 14, the
            // button stays as the abort left it.
            if (result != 14) // 14 indicates "Abort".
            {
                StartTestEnabled = true;
                StartText = Resources.Start;
            }
        }

        /// <summary>
        /// The code is read from field [0] and its value from field [1]. Unrecognised codes change
        /// nothing but are still acknowledged.
        /// </summary>
        private void HandleExtendedCommand(string[] subString)
        {
            int i = 0;
            int code = int.Parse(subString[i++]);
            switch (code)
            {
                case ExtendedTestCommand.SetStartButtonLabel:
                    string value = subString[i];
                    StartText = value;
                    // Start stays enabled unless the label is the Start text itself. For example,
                    // a label of "Stop" leaves the button enabled so it can abort.
                    StartTestEnabled = value.CompareTo(Dorvodor.Hds.Plugin.Base.Properties.Resources.Start) != 0;

                    // For these three tests, the module controls Quit separately. For all others,
                    // Quit is enabled exactly when Start is disabled.
                    if (testId != ProceduralTestId.NOxConversion && 
                        testId != ProceduralTestId.ExhaustAftSystemActiveDiagnostic &&
                        testId != ProceduralTestId.CompressionBrakeTest)
                    {
                        QuitTestEnabled = !StartTestEnabled;
                    }
                    break;
                case ExtendedTestCommand.SetProgressText:
                    ProgressText = subString[i];
                    break;

                case ExtendedTestCommand.EnableTestStartButton:
                    // Only the exact text "1" enables the button. Any other value disables it.
                    bool enable = subString[i].Equals("1") ? true : false;
                    StartTestEnabled = enable;
                    break;
            }

            // Every extended command is acknowledged, whatever its code.
            Module.SendMessageResponse(0, string.Empty);
        }

        /// <summary>
        /// Expected fields: [2] message, [3] result text (with an unknown-error fallback), [4] and
        /// [5] integers. A missing or non-numeric field throws.
        /// </summary>
        private void HandleSendMessageError(string[] subString)
        {
            int i = 2;
            string message = subString[i++];
            string resultMessage = subString[i++];
            if (string.IsNullOrEmpty(resultMessage))
            {
                resultMessage = Dorvodor.Hds.Plugin.Base.Properties.Resources.TestUnknownErrorMessage;
            }

            int.Parse(subString[i++]);

            int deviceStatus = int.Parse(subString[i]);

            // Build message.
            string builtMessage = message + " : " + resultMessage;
            // Shows a modal OK dialog with the text "message : result" through the messenger.
            Messenger.Default.Send(new DialogMessage(
                builtMessage,
                null)
            {
                Button = System.Windows.MessageBoxButton.OK,
                Icon = System.Windows.MessageBoxImage.Asterisk,
            });

            // Puts the screen back in its ready state, with Start enabled and labelled Start.
            QuitTestEnabled = true;
            ProgressText = string.Empty;

            StartTestEnabled = true;
            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
        }

        #region quit

        /// <summary>
        /// Unsubscribes before writing history, so no row updates arrive during teardown. The entry
        /// gets only the test's long description.
        /// </summary>
        protected override void OnQuit()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
            var vehicleHistoryTestResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            var vehicleHistoryStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
            vehicleHistoryStorage.AddTestResult(vehicleHistoryTestResult);
            base.OnQuit();
        }

        #endregion quit

        #region start

        /// <summary>
        /// One button serves as both Start and Stop. Any label other than the Start text means a
        /// test is running, so a press aborts it.
        /// </summary>
        protected override void OnStart()
        {
            QuitTestEnabled = false;

            if (!StartText.Equals(Dorvodor.Hds.Plugin.Base.Properties.Resources.Start))
            {
                HandleAbort();
            }
            else
            {
                StartTestEnabled = false;

                ProgressText = GetTestInProgressText();
                QuitTestEnabled = false;
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                }

                // Specify the special test start command and the number of children.
                string start = string.Format("{0:d}§{1:d}", TestCommand.SpecialTestStartResponse, 0);

                // The enum is formatted with "d" as its integer value, followed by zero children,
                // giving "<code>§0".
                Module.SendMessageResponse(0, start);
            }
        }

        /// <summary>
        /// Sets the module's abort flag and turns the label back to Start. The button stays
        /// disabled until a later module message enables it.
        /// </summary>
        private void HandleAbort()
        {
            // If the Stop button is still enabled, allow it to abort.
            Module.SetAbortFlag(true);
            StartText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Start;
            StartTestEnabled = false;
        }

        private string GetTestInProgressText()
        {
            return Datapoint.LongDescription + " " + Dorvodor.Hds.Plugin.Base.Properties.Resources.InProgress;
        }

        #endregion start

        /// <summary>
        /// Rows are matched by datapoint id, and only the first match in visibleModels is updated.
        /// A datapoint listed in two tables refreshes only in the earlier one.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            foreach (var model in visibleModels)
            {
                if (e.Datapoint.Id == model.Id)
                {
                    model.UpdateDatapoint(e.Datapoint);
                    break;
                }
            }
        }
    }
}
