/*
 * Drives the SCR system test screen. A StartTest message parses the fields, builds the parameter
 * and status lists, picks the status datapoint and subscribes to module updates. Each update of
 * that datapoint runs UpdateView, which maps the status to the Start/Stop and Quit button states
 * and, when a running test turns inactive, appends a result line. OnStart toggles between starting
 * (create the result, start recording) and stopping (stop recording, save to vehicle history),
 * while OnQuit saves any pending result. The recording service's datapoint list is replaced while
 * the screen is open and restored in Cleanup.
 */
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torlalor.Properties;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvodor.Hds.Common.Models;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;
using HtmlAgilityPack;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Torlalor.ViewModel
{
    internal class AftScrSystemViewModel : PluginViewModelBase
    {
        private readonly IRecordingService recordingService;
        /// <summary>
        /// Datapoint whose value drives the button states. It is chosen in HandleStartTestCommand
        /// and stays null when no parameter description ends with the status text.
        /// </summary>
        private IXvdsDatapoint statusDatapoint;
        /// <summary>
        /// Datapoints of the performance category shown in StatusList. Null when that category id
        /// is 0.
        /// </summary>
        private IXvdsDatapoint[] statusDatapointList;
        private IXvdsModule module;
        private RelayCommand hyperLinkCommand;
        private string statusDescription;
        private string statusValue;
        private string testResultDescription;
        /// <summary>
        /// Set when a run starts and cleared by the first stop or inactive status after it, so each
        /// run's final status line is appended once.
        /// </summary>
        private bool testInProgress;
        /// <summary>
        /// Created on the first start and reused for later runs. OnQuit saves only when it is
        /// non-null.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        private bool testResultPending;

        /// <summary>
        /// The recording service's list as it was before this screen replaced it, so Cleanup can
        /// put it back.
        /// </summary>
        private IList<IXvdsDatapoint> originalRecordingDatapoints;

        public AftScrSystemViewModel()
        {
            StatusList = new ParameterListViewModel { SeperatorNeeded = false };
            recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
            // Sample rows so the designer shows a filled status list.
            if (IsInDesignModeStatic)
            {
                StatusList.Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>()
                {
                    new DatapointModel() {Description = "Engine Horse Power", ValueWithUnit = "500 Hp"},
                    new DatapointModel() {Description = "Engine Make", ValueWithUnit = "Torlalor"}
                };
            }
        }

        #region Commands and Events

        public RelayCommand HyperLinkCommand
        {
            // Created on first access and cached, so the view always binds to the same command
            // instance.
            get { return hyperLinkCommand ?? (hyperLinkCommand = new RelayCommand(ShowTroubleShootInfo, false)); }
        }

        #endregion Commands and Events

        #region Public properties

        public string StatusDescription
        {
            get { return statusDescription; }
            set { Set(ref statusDescription, value); }
        }

        public string StatusValue
        {
            get { return statusValue; }
            set { Set(ref statusValue, value); }
        }

        public ParameterListViewModel StatusList { get; private set; }

        public override IXvdsModule Module
        {
            get
            {
                return module;
            }
            set
            {
                // Passed on to StatusList and the base so both lists read datapoints from the same
                // module.
                module = value;
                StatusList.Module = value;
                base.Module = value;
            }
        }
        #endregion Public properties

        #region Public methods
        public override void Cleanup()
        {
            // Unhooked before the recording list is restored so no further updates reach this view
            // model.
            Module.DatapointReceived -= Module_DatapointReceived;
            recordingService.Datapoints = originalRecordingDatapoints;
            base.Cleanup();
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Every received datapoint gets fresh descriptions and value text, but only the status
            // datapoint changes the buttons.
            e.Datapoint.UpdateDescriptions();
            e.Datapoint.UpdateAttributes(DatapointAttributes.Value);

            if (statusDatapoint != null && e.Datapoint.Id == statusDatapoint.Id)
                UpdateView();
        }

        public void UpdateView()
        {
            if (statusDatapoint != null)
            {
                statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                StatusValue = statusDatapoint.ValueWithUnit;

                // Active: the Start button acts as Stop, and Quit is disabled until the run ends.
                if (IsActive())
                {
                    QuitTestEnabled = false;
                    StartText = BaseResources.Stop;
                    StartTestEnabled = true;
                }
                else if (IsInactive())
                {
                    // Only the first inactive update after a start appends a line (description, "
                    // : ", value, newline). Later inactive updates find the flag already cleared.
                    if (testInProgress)
                    {
                        testInProgress = false;
                        testResultDescription += statusDatapoint.LongDescription + " : " + StatusValue + Environment.NewLine;
                    }
                    StartText = BaseResources.Start;
                    QuitTestEnabled = StartTestEnabled = true;
                }
                else
                {
                    // Any status in neither list blocks starting but still allows quitting.
                    StartTestEnabled = false;
                    StartText = BaseResources.Start;
                    QuitTestEnabled = true;
                }
            }
            else
            {
                // Without a status datapoint there is nothing to wait for, so both buttons stay
                // enabled.
                StartTestEnabled = QuitTestEnabled = true;
            }
        }

        private void HandleStartTestCommand(string[] fields, ref int index)
        {
            // Field layout after the command: one skipped field, datapoint id, category id, one
            // more field, then two ushort fields, the second being the performance category id.
            // Each Parse also advances index.
            index++;
            uint datapointId = uint.Parse(fields[index++]); 
            Datapoint = Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();

            int categoryId = int.Parse(fields[index++]);
            int.Parse(fields[index++]);

            Module.DatapointReceived += Module_DatapointReceived;
            StartText = BaseResources.Start;

            ushort.Parse(fields[index++]);
            ushort performaceCategoryId = ushort.Parse(fields[index++]);

            
            PopulateAssociatedParameters(categoryId);

            // The status datapoint is the first parameter whose trimmed, lower-cased description
            // ends with the Status resource text.
            statusDatapoint = ParameterList.Datapoints.FirstOrDefault(p => p.Datapoint.LongDescription.Trim().ToLower().EndsWith(BaseResources.Status.ToLower()))?.Datapoint;
            if (statusDatapoint != null)
            {
                // Removed from the parameter list so the status is not shown there as well as in
                // the status line.
                ParameterList.Datapoints.Remove(ParameterList.Datapoints.First(dm => dm.Id == statusDatapoint.Id));
                UpdateView();
            }

            statusDatapointList = GetPerformanceTestStatusList(performaceCategoryId);

            // Skipped when the performance category id was 0, which gives a null list.
            if (statusDatapointList?.Count() > 0)
            {
                DatapointsSubscribed.AddRange(statusDatapointList);
                DatapointsSubscribed.Add(statusDatapoint);

                StatusList.Datapoints = new System.Collections.ObjectModel.ObservableCollection<DatapointModel>(
                    statusDatapointList.Select(dp => new DatapointModel(dp)));

                StatusDescription = statusDatapoint?.LongDescription;
                StatusValue = statusDatapoint?.ValueWithUnit;
            }

            ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(Module, DatapointsSubscribed);

            // Runs after both lists are filled, because it copies their datapoints into the
            // recording service.
            PrepareRecordingServiceDatapoints();
        }

        private IXvdsDatapoint[] GetPerformanceTestStatusList(ushort categoryId)
        {
            // 0 means the message named no performance category.
            if (categoryId == 0)
                return null;

            var result = Module.GetCategoryById(categoryId);
            return result.GetDatapoints(DatapointAttributes.ValueWithUnits).ToArray();
        }

        private bool IsActive()
        {
            // Compares the trimmed value case-insensitively against the Active resource text.
            return statusDatapoint.Value.Trim().ToLower().Equals(BaseResources.Active.ToLower(), StringComparison.CurrentCultureIgnoreCase);
        }

        private bool IsInactive()
        {
            // Matches the trimmed, lower-cased raw value against fixed status strings that count
            // as idle.
            switch(statusDatapoint.Value.Trim().ToLower()) {
                case "inactive":
                case "install required":
                case "doser purging":
                case "service hyst inactive":
                case "service hyst test passed":
                    return true;
                default:
                    return false;
            }
        }

        public override void ParseMessage(string[] fields)
        {
            TestAcceptingInput = true;
            int index = 0;

            while (index < fields.Length)
            {
                // Fields that are not numbers are skipped one at a time. Only StartTest reads
                // further fields, advancing index through the ref parameter.
                if (short.TryParse(fields[index++], out short command))
                    switch ((TestCommand)command)
                    {
                        case TestCommand.StartTest:
                            HandleStartTestCommand(fields, ref index);
                            break;

                        case TestCommand.Completed:
                        case TestCommand.Aborted:
                            // With a status datapoint, UpdateView manages the buttons. Without
                            // one, completion or abort is the only signal to re-enable them.
                            if (statusDatapoint==null)
                                StartTestEnabled = QuitTestEnabled = true;                                
                            break;
                        default:
                            break;
                    }
            }
        }

        protected override void OnStart()
        {
            StartTestEnabled = false;

            // UpdateView switches StartText to Stop while the status is active, so the same button
            // starts a run or ends it.
            if (StartText == BaseResources.Start)
            {
                testInProgress = true;
                testResultPending = true;
                // Created once and reused, so every run is saved under the same test result
                // object.
                if (testResult == null)
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                    
                base.OnStart();
                StartRecording();
            }
            else
            {
                OnStop();
                testInProgress = false;
                // Records the status at the moment of the manual stop. The inactive path in
                // UpdateView is skipped because testInProgress is now false.
                testResultDescription += statusDatapoint?.LongDescription + " : " + StatusValue + Environment.NewLine;

                // The result is saved here only when a recording was running. Otherwise it waits
                // for OnQuit.
                if (recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(includeRecording: true);
                }
            }
        }

        protected override void OnQuit()
        {
            // Nothing is saved unless a test was started at least once.
            if (testResult != null && testResultPending)
            {
                testResultDescription += statusDatapoint?.LongDescription + " : " + StatusValue + Environment.NewLine;

                if (recordingService.IsRecording)
                {
                    StopRecording();
                    AddTestResultToVehicleHistory(includeRecording: true);
                }
                else
                {
                    AddTestResultToVehicleHistory(includeRecording: false);
                }
            }
            base.OnQuit();
        }

        private void StartRecording()
        {
            // Starts only when there is something to record and no recording is already running.
            if (recordingService.Datapoints?.Count > 0)
                if (!recordingService.IsRecording)
                    recordingService.StartRecording(StartRecordingReason.Test);
        }

        private void StopRecording()
        {
            if (recordingService.IsRecording)
                recordingService.StopRecording();
        }

        private void AddTestResultToVehicleHistory(bool includeRecording)
        {
            if (testResult != null)
            {
                // Copies the accumulated status lines, one per stop or completed run since the
                // last save.
                testResult.ResultDescription = testResultDescription;

                if (includeRecording)
                {
                    // The recording is attached only if the service had datapoints. The file name
                    // and elapsed milliseconds are read after StopRecording.
                    if (recordingService.Datapoints?.Count > 0)
                    {
                        testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName(), TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                    }
                }

                var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                vehicleHistoryStorage.AddTestResult(testResult);
                testResultPending = false;
                // Cleared after saving so the next run's lines start fresh.
                testResultDescription = string.Empty;
            }
        }

        private void PrepareRecordingServiceDatapoints()
        {
            // Saved before replacement so Cleanup can hand the service its previous list.
            originalRecordingDatapoints = recordingService.Datapoints;

            // Status datapoints go in first, then displayed parameters not already present, so
            // each datapoint is recorded once.
            recordingService.Datapoints = new List<IXvdsDatapoint>();
            if (StatusList.Datapoints?.Count > 0)
                recordingService.Datapoints = StatusList.Datapoints.Select(o => o.Datapoint).ToList();

            if (ParameterList.DisplayedDatapoints?.Count > 0)
            {
                foreach (var item in ParameterList.DisplayedDatapoints)
                {
                    if(!recordingService.Datapoints.Contains(item.Datapoint))
                        recordingService.Datapoints.Add(item.Datapoint);
                }
            }
        }

        private void ShowTroubleShootInfo()
        {
            // Folder name is "CC" plus the module id padded to six digits. For example, id 42
            // gives "CC000042".
            string oemFolder = string.Format("CC{0:d6}", Module.ModuleId);
            string htmlFileName = "Troubleshoot_AFT_SCR_System_Test.html";
            var htmlFilePath = Path.Combine(Environment.CurrentDirectory, "OEM", oemFolder, "TroubleShootingTips", htmlFileName);
            // No tips file means the link does nothing.
            if (!File.Exists(htmlFilePath))
            {
                return;
            }

            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.Load(htmlFilePath);

            string status = statusDatapoint?.Value;
            // Picks body elements whose id exactly equals the current raw status value
            // (case-sensitive, untrimmed).
            var bodyNode = htmlDoc.DocumentNode
                .SelectNodes("//body")
                .Where(o => o.Id.Equals(status));
            foreach (HtmlNode node in bodyNode)
            {
                // Sends one HTML message per matching body element.
                Messenger.Default.Send(new HtmlMessage { Html = node.OuterHtml, Title = Resources.TroubleShootingTips });
            }
        }

        #endregion Public methods
    }
}
