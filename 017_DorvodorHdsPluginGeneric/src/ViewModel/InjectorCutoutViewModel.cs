/*
 * Runs an injector cutout test by sending '§'-separated command strings to the vehicle module and
 * reflecting its replies in bindable properties. A manual click sends one cut, toggle or
 * enable-all request and returns at once. An automatic run uses a worker thread: it cuts each
 * injector in turn, blocks on vehicleAppResponseReceived until ParseMessage sees the vehicle's
 * reply, then samples live datapoints into AutoCutoutResults for CutoutTime seconds. OnQuit and
 * Cleanup can stop that worker early through testExiting. Every reply adds a line to a running
 * description, which Cleanup saves with the vehicle history result.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using System.Diagnostics;
using System.Windows;
using Dorvodor.Hds.Common.Services;
using CommonServiceLocator;
using Dorvodor.VehicleHistory.Data;
using SciChart.Charting.Model.DataSeries;
using Dorvodor.Hds.Plugin.Generic.Helper;
using System.Collections.ObjectModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Generic.Entities;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class InjectorCutoutViewModel : PluginViewModelBase
    {
        #region Fields
        /// <summary>
        /// Index of the injector the last request targeted, or -1 after an enable-all request.
        /// ParseMessage reads it to decide which injector a reply refers to and which progress text
        /// to show.
        /// </summary>
        private int injectorBeingTested;

        private bool manualCutoutMode;
        private bool multiCutoutMode;
        private bool automaticCutoutMode;
        private bool autoCutoutVisibility;
        private bool hideCutoutTimeInputBox;

        /// <summary>
        /// Worker thread that runs Thread_RunAutomaticTest. Cleanup joins it while
        /// AutoCutoutRunning is true.
        /// </summary>
        private Thread autoCutoutThread;
        private bool autoCutoutRunning;

        private bool cutoutTimeEditable;
        private bool cutoutTimeConstraintsVisible;

        /// <summary>
        /// Datapoint id of the test status value that Module_DatapointReceived watches when
        /// ModuleId is 1500. A value of 0 turns off the handshake branch in ParseMessage.
        /// </summary>
        private uint paccarTestStatusVdsid;

        /// <summary>
        /// Signalled by OnQuit or Cleanup to stop the worker. It is manual-reset, so it stays set
        /// until the next run resets it.
        /// </summary>
        private ManualResetEvent testExiting;

        /// <summary>
        /// Released by ParseMessage on a CutInjector or SetCutoutFailed reply, and reset just
        /// before each request that may wait on it. Without the reset, a reply left over from an
        /// earlier request would release the next wait at once.
        /// </summary>
        private ManualResetEvent vehicleAppResponseReceived;

        private IXvdsDatapoint staticPrecondition;
        /// <summary>
        /// Warm-up threshold that OnStart compares against staticPrecondition. It is stored after
        /// the (x - 32) / 1.8 conversion when the module uses standard units, for example 130
        /// becomes about 54.4.
        /// </summary>
        private double desiredPreconVal;
        #endregion

        #region Properties
        private string injectorHeaderLabel;
        public string InjectorHeaderLabel
        {
            get
            {
                return injectorHeaderLabel;
            }
            private set
            {
                Set(ref injectorHeaderLabel, value);
            }
        }
        public bool ManualCutoutMode
        {
            get
            {
                return manualCutoutMode;
            }
            set
            {
                // Turning manual mode on clears automatic mode. The nested setter gets false, so
                // it does not set ManualCutoutMode again. Turning a mode off does not turn the
                // other one on.
                if (Set(ref manualCutoutMode, value) && value)
                {
                    AutomaticCutoutMode = false;
                    // Replaces the placeholder text in the prompt with the current header label in
                    // lower case, so the prompt matches whatever label the vehicle sent.
                    ProgressText = Base.Properties.Resources.ClickDesiredInjectorCylinderToCutout.Replace(Properties.Resources.InjectorSlashCylinder, InjectorHeaderLabel.ToLower());
                }
            }
        }
        public bool AutomaticCutoutMode
        {
            get
            {
                return automaticCutoutMode;
            }
            set
            {
                if (Set(ref automaticCutoutMode, value) && value)
                {
                    ManualCutoutMode = false;
                    ProgressText = Base.Properties.Resources.ClickStartToRunAutomatic;
                }
                // Runs on every assignment, even when the value is unchanged, so the start button
                // always follows this mode.
                StartTestEnabled = value;
            }
        }

        public bool AutoCutoutVisibility
        {
            get
            {
                return autoCutoutVisibility;
            }
            set
            {
                Set(ref autoCutoutVisibility, value);
            }
        }

        public bool CutoutTimeCustomizable
        {
            get
            {
                // Worked out on each read from automatic mode and hideCutoutTimeInputBox. It has
                // no backing field.
                return AutomaticCutoutMode && !hideCutoutTimeInputBox;
            }
        }

        public ObservableCollection<InjectorModel> Injectors { get; private set; }
        public ObservableCollection<AutoCutoutResultListModel> AutoCutoutResults { get; private set; }

        private string cutoutTime;
        /// <summary>
        /// Cutout duration in whole seconds, kept as text for the input box. OnStart checks it
        /// against MinCutoutTime and MaxCutoutTime, and the worker turns it into milliseconds.
        /// </summary>
        public string CutoutTime
        {
            get
            {
                return cutoutTime;
            }
            set
            {
                Set(ref cutoutTime, value);
            }
        }
        private string minCutoutTime;
        public string MinCutoutTime
        {
            get
            {
                return minCutoutTime;
            }
            private set
            {
                Set(ref minCutoutTime, value);
            }
        }
        private string maxCutoutTime;
        public string MaxCutoutTime
        {
            get
            {
                return maxCutoutTime;
            }
            private set
            {
                Set(ref maxCutoutTime, value);
            }
        }
        public bool AutoCutoutRunning
        {
            get
            {
                return autoCutoutRunning;
            }
            set
            {
                Set(ref autoCutoutRunning, value);
            }
        }
        public bool CutoutTimeEditable
        {
            get
            {
                return cutoutTimeEditable;
            }
            set
            {
                Set(ref cutoutTimeEditable, value);
            }
        }
        public bool CutoutTimeConstraintsVisible
        {
            get
            {
                return cutoutTimeConstraintsVisible;
            }
            set
            {
                Set(ref cutoutTimeConstraintsVisible, value);
            }
        }

        private string testResultDescription;
        private VehicleHistoryTestResult testResult;

        #endregion


        #region Constructor
        public InjectorCutoutViewModel()
        {
            testExiting = new ManualResetEvent(false);
            vehicleAppResponseReceived = new ManualResetEvent(false);
            // The mode flags are written to their backing fields so the setters' side effects
            // (prompt text, StartTestEnabled) do not run during construction.
            automaticCutoutMode = true;
            autoCutoutVisibility = true;
            cutoutTimeEditable = true;
            cutoutTimeConstraintsVisible = true;
                     
            QuitText = Base.Properties.Resources.Quit;
            InjectorHeaderLabel = Properties.Resources.Injector;
            paccarTestStatusVdsid = 0;
            // Default range is 6 to 15 seconds, with 10 selected. The vehicle can replace these
            // through SetCutoutTimeConstraints or SetFixedCutoutTime.
            MinCutoutTime = "6";
            MaxCutoutTime = "15";
            CutoutTime = "10";
            ProgressText = Base.Properties.Resources.ClickStartToRunAutomatic;
            AutoCutoutResults = new ObservableCollection<AutoCutoutResultListModel>();
            if (IsInDesignMode)
            {
                // Design-time sample data: two injectors with the first shown as cut, and one
                // result series filled with two collection passes of two samples each.
                Injectors = new ObservableCollection<InjectorModel>()
                    {
                        new InjectorModel(() => true, 0, "1" ),
                        new InjectorModel(() => true, 1, "2" )
                    };

                AutoCutoutResults = new ObservableCollection<AutoCutoutResultListModel>()
                    {
                        new AutoCutoutResultListModel(  "Engine Speed",  "RPM", 2)
                    };

                for (int j = 0; j < 2; ++j)
                {
                    AutoCutoutResults[0].StartDataCollection();
                    AutoCutoutResults[0].TakeDataSample("0");
                    AutoCutoutResults[0].TakeDataSample("1000");
                    AutoCutoutResults[0].StopDataCollection();
                    AutoCutoutResults[0].CalculateBufferData();
                }
                Injectors[0].InjectorCut = true;

            }
        }

        public override void Cleanup()
        {
            // Unsubscribes first so no datapoint samples reach the result models while the worker
            // is being stopped.
            Module.DatapointReceived -= Module_DatapointReceived;
            if (AutoCutoutRunning)
            {
                testExiting.Set();
                // Blocks until the worker returns. The worker still sends the final enable-all
                // request and waits for its reply before it ends.
                autoCutoutThread.Join();
            }

            // testResult exists only once a manual request or an automatic start has happened, so
            // a session with no test activity saves nothing.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddTestResult(testResult);
            }

            base.Cleanup();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sends only the enable-all opcode. Manual callers return straight away and the reply is
        /// handled later in ParseMessage; the worker passes true to block until that reply arrives.
        /// </summary>
        public void RequestEnableAll(bool autoCutout = false)
        {
            //Disable waiting as a response is expected
            vehicleAppResponseReceived.Reset();

            // Set to -1 before sending so the reply is reported as "enabled all" and
            // SetCutInjector clears every cut flag.
            injectorBeingTested = -1;
            string responseMessage = $"{(int)TestCommand.StartTestButtonClicked:d}";
            Module.SendMessageResponse(0, responseMessage);

            if(autoCutout)
            {
                //If automatic cutout mode => Wait for vehicle response
                vehicleAppResponseReceived.WaitOne();
            }
        }

        public void RequestSetInjectorState(int injectorNum, bool currentState)
        {
            injectorBeingTested = injectorNum;
            // The message carries the injector number and a flag that is 1 when the injector is
            // currently enabled and 0 when it is cut, asking for the opposite state. This request
            // never waits for a reply.
            string responseMessage = $"{(int)TestCommand.StartTestButtonClicked:d}§{injectorNum:d}§{(currentState == false ? 1 : 0):d}";
            Module.SendMessageResponse(0, responseMessage);
        }

        public void RequestCutInjector(int injectorNum, bool autoCutout = false)
        {
            //Disable waiting as a response is expected
            vehicleAppResponseReceived.Reset();

            injectorBeingTested = injectorNum;
            // The message is the opcode followed by the injector number. The vehicle answers with
            // CutInjector or SetCutoutFailed, and either reply releases the worker's wait below.
            string responseMessage =  $"{(int)TestCommand.StartTestButtonClicked:d}§{injectorNum:d}";
            Module.SendMessageResponse(0, responseMessage);

            if(autoCutout)
            {
                //If automatic cutout mode => Wait for vehicle response
                vehicleAppResponseReceived.WaitOne();
            }
        }

        /// <summary>
        /// Start message: [2] test datapoint id, [3] injector count, [4] associated-parameter
        /// category, whose datapoints are the values collected while each injector is cut.
        /// </summary>
        private void HandleStartTestCommand(string[] fields)
        {
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();
            int count = int.Parse(fields[3]);
            Injectors = new ObservableCollection<InjectorModel>();
            for (int i = 0; i < count; ++i)
            {
                var injector = new InjectorModel(CanCutInjector, i, (i + 1).ToString());
                injector.InjectorCutRequested += InjectorModel_InjectorCutRequested;
                Injectors.Add(injector);
            }
            RaisePropertyChanged(() => Injectors);
            if (int.TryParse(fields[4], out int categoryId))
            {
                PopulateAssociatedParameters(categoryId);
            }
            foreach (IXvdsDatapoint dp in DatapointsSubscribed)
            {
                AutoCutoutResults.Add(new AutoCutoutResultListModel(dp, count));
            }
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);
            SetupStaticPrecondition();
        }

        /// <summary>
        /// Get a list of datapoints from the given list of UDI's
        /// </summary>
        /// <param name="udis">List of udi's to get</param>
        /// <returns>List of datapoints that were found</returns>
        public List<IXvdsDatapoint> GetDatapointsByUdi(Udi[] udis)
        {
            // Keeps the order of the input and drops any UDI the module returns null for, so the
            // list can be shorter than the array.
            return udis.Select(udi => Module.GetDatapoint(udi)).Where(dp => dp != null).ToList();
        }

        #region ParseMessage
        /// <summary>
        /// Walks the fields from left to right. Every field that is not a known opcode is skipped.
        /// A known opcode reads its arguments from the fields that follow it by advancing index, so
        /// several commands can arrive in one message.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            int index = 0;
            while (index < fields.Length)
            {
                string field = fields[index++];
                if (int.TryParse(field, out int opcode))
                {
                    if (Enum.IsDefined(typeof(TestCommand), opcode))
                    {
                        switch ((TestCommand)opcode)
                        {
                            case TestCommand.StartTestCommand:
                                HandleStartTestCommand(fields);
                                // Parsing then resumes at field 5, wherever the start opcode
                                // appeared, so the fields before that index are not read for
                                // further opcodes.
                                index = 5;
                                break;
                            case TestCommand.UpdateSuccess:
                                vehicleAppResponseReceived.Set();
                                // In multi-cutout mode the reply flips the flag of the injector
                                // that was asked for and leaves the others alone. In single mode
                                // SetCutInjector marks just that injector as cut, or none after an
                                // enable-all.
                                if(multiCutoutMode && injectorBeingTested != -1)
                                {
                                    Injectors[injectorBeingTested].InjectorCut = !Injectors[injectorBeingTested].InjectorCut;
                                    string progressMsg = Injectors[injectorBeingTested].InjectorCut ? Properties.Resources.Disabled : Properties.Resources.Enabled;
                                    progressMsg += " " + InjectorHeaderLabel + " " + Injectors[injectorBeingTested].Description;
                                    ProgressText = progressMsg;
                                }
                                else
                                {
                                    ProgressText = injectorBeingTested == -1 ? $"{Properties.Resources.EnabledAll} {InjectorHeaderLabel}s." : $"{Properties.Resources.Disabled} {InjectorHeaderLabel} {Injectors[injectorBeingTested].Description}.";
                                    SetCutInjector(injectorBeingTested);
                                }

                                // Every reply, successful or failed, adds a line to the text that
                                // Cleanup stores as the result description.
                                testResultDescription += ProgressText + Environment.NewLine;

                                //Handle paccar pre-test handshaking
                                if (Module.ModuleId == 1500
                                    && ManualCutoutMode
                                    && injectorBeingTested != -1 
                                    && Injectors[injectorBeingTested].InjectorCut 
                                    && paccarTestStatusVdsid != 0)
                                {
                                    // Leaves input blocked while a manual cut is waiting on the
                                    // status handshake. Input reopens when status 3 leads to the
                                    // delayed enable-all, whose reply has injectorBeingTested at
                                    // -1 and so falls through to the next line.
                                    break;
                                }
                                TestAcceptingInput = true;
                                break;
                            case TestCommand.SetCutoutFailed:
                                //Unblock waiting and display failure status
                                vehicleAppResponseReceived.Set();
                                TestAcceptingInput = true;
                                // The message is chosen from the tracked state: -1 means
                                // enable-all failed, an injector still flagged as cut means
                                // re-enabling failed, and otherwise disabling failed.
                                ProgressText = injectorBeingTested == -1 ? String.Format(Properties.Resources.FailedEnableAllInSome, InjectorHeaderLabel) :
                                            (Injectors[injectorBeingTested].InjectorCut ? String.Format(Properties.Resources.FailedEnableWaitToRetry, Injectors[injectorBeingTested].Description):
                                                                             String.Format(Properties.Resources.FailedDisableWaitToRetry, Injectors[injectorBeingTested].Description));
                                testResultDescription += ProgressText + Environment.NewLine;
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Enum.IsDefined(typeof(InjectorCutoutTestCommand), opcode))
                    {
                        switch ((InjectorCutoutTestCommand)opcode)
                        {
                            case InjectorCutoutTestCommand.SetCutoutTimeConstraints:
                                // Takes two integer fields, minimum and then maximum. If the first
                                // does not parse, the second is not read. The range is only
                                // updated when both parse.
                                if(!int.TryParse(fields[index++], out int minCutoutTime))
                                {
                                    break;
                                }
                                if (!int.TryParse(fields[index++], out int maxCutoutTime))
                                {
                                    break;
                                }
                                MinCutoutTime = minCutoutTime.ToString();
                                MaxCutoutTime = maxCutoutTime.ToString();
                                break;
                            case InjectorCutoutTestCommand.SetInjectorLabels:
                                // Labels are ';'-separated and matched by position with Injectors.
                                // A label of 10 or more characters with a known prefix keeps
                                // everything after its ninth character; a 10-character label keeps
                                // just its last character. Shorter labels and labels with other
                                // prefixes leave the description unchanged.
                                string[] labels = fields[index++].Split(';');
                                for(int i = 0; i < labels.Length; ++i)
                                {
                                    if (labels[i].StartsWith(Properties.Resources.CylinderBlank)
                                        || labels[i].StartsWith(Properties.Resources.InjectorBlank))
                                    {
                                        if(labels[i].Length >= 10)
                                        {
                                            labels[i] = labels[i].Substring(9);
                                            Injectors[i].Description = labels[i];
                                        }
                                    }
                                }
                                break;
                            case InjectorCutoutTestCommand.SetInjectorHeaderLabel:
                                InjectorHeaderLabel = fields[index++];
                                break;
                            case InjectorCutoutTestCommand.SetStaticPreconditionValue:
                                // Replaces the default warm-up threshold and applies the same unit
                                // conversion as SetupStaticPrecondition.
                                desiredPreconVal = double.Parse(fields[index++]);
                                if (Module.UnitType == UnitType.Metric)
                                {
                                    desiredPreconVal = (desiredPreconVal - 32) / 1.8;
                                }
                                break;
                            case InjectorCutoutTestCommand.SetFixedCutoutTime:
                                if (!int.TryParse(fields[index++], out int cutoutTime))
                                {
                                    break;
                                }
                                // A fixed time locks the input and hides the min/max hint, so
                                // OnStart validates only this value.
                                CutoutTime = cutoutTime.ToString();
                                CutoutTimeEditable = false;
                                CutoutTimeConstraintsVisible = false;
                                break;
                            case InjectorCutoutTestCommand.AllowMultiInjectorCutout:
                                // bool.TryParse sets the flag to false when the field is not a
                                // valid boolean, so a malformed field turns multi-cutout mode off.
                                bool.TryParse(fields[index++], out multiCutoutMode);
                                break;
                            case InjectorCutoutTestCommand.DisableAutomaticCutout:
                                // Switches to manual mode and hides the automatic controls.
                                // Setting ManualCutoutMode already clears AutomaticCutoutMode; the
                                // explicit assignment still runs its setter, which disables the
                                // start button.
                                ManualCutoutMode = true;
                                AutomaticCutoutMode = false;
                                AutoCutoutVisibility = false;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        protected override void OnQuit()
        {
            // During an automatic run the quit button is labelled Stop. It signals the worker,
            // which re-enables all injectors and restores the Quit label, instead of leaving the
            // test.
            if (AutoCutoutRunning)
            {
                testExiting.Set();
            }
            else
            {
                base.OnQuit();
            }
        }
        private void SetupStaticPrecondition()
        {
            // Uses the first available of the two datapoints, each with its own threshold. If
            // neither exists, staticPrecondition stays null and OnStart skips the warm-up check.
            if ((staticPrecondition = Module.GetDatapoint((Udi)56)) != null)
            {
                desiredPreconVal = 130;
            }
            else if ((staticPrecondition = Module.GetDatapoint((Udi)55)) != null)
            {
                desiredPreconVal = 150;
            }
            // This conversion also runs when neither datapoint was found, and then it applies to
            // whatever value desiredPreconVal already held.
            if (Module.UnitType == UnitType.Metric)
            {
                desiredPreconVal = (desiredPreconVal - 32) / 1.8;
            }
        }

        /// <summary>
        /// Handles a manual injector click. In multi-cutout mode it toggles that injector. In
        /// single mode, clicking the injector that is cut re-enables all of them, and clicking any
        /// other injector cuts it. Input stays blocked until ParseMessage receives the reply.
        /// </summary>
        private void InjectorModel_InjectorCutRequested(object sender, int index)
        {
            OnHidePreconditions();
            TestAcceptingInput = false;
            if (multiCutoutMode)
            {
                RequestSetInjectorState(index, Injectors[index].InjectorCut);
            }
            else if (Injectors[index].InjectorCut)
            {
                RequestEnableAll();
            }
            else
            {
                RequestCutInjector(index);
            }

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Sends each incoming value to the result model tracking the same datapoint id. Values
            // for datapoints that have no model are only checked for the status handshake below.
            AutoCutoutResultListModel singleLiveResultModel = AutoCutoutResults.FirstOrDefault(res => res.Datapoint.Id == e.Datapoint.Id);
            if (singleLiveResultModel != null)
            {
                singleLiveResultModel.TakeDataSample(e.Datapoint.Value);
            }

            if (Module.ModuleId == 1500
                && e.Datapoint.Id == paccarTestStatusVdsid)
            {
                // Commas are removed before parsing so a raw value with a thousands separator
                // still parses; a null RawValue fails TryParse and is ignored.
                if (int.TryParse(e.Datapoint.RawValue?.Replace(",", string.Empty), out int testStatus))
                {
                    switch (testStatus)
                    {
                        case 2: //  Test Status 2 - Engine speed is stablized after injection shut-off
                            ProgressText = "Engine speed is stablized after injection shut-off";
                            break;
                        case 3:
                            // Status 3 while the tracked injector is still flagged as cut marks it
                            // as enabled and clears the tracking. In manual mode it then blocks
                            // input and starts the delayed re-enable on its own thread.
                            if (injectorBeingTested != -1 && Injectors[injectorBeingTested].InjectorCut)
                            {
                                Injectors[injectorBeingTested].InjectorCut = false;
                                injectorBeingTested = -1;
                                if (ManualCutoutMode) //  Wait 6 seconds and re-enable
                                {
                                    TestAcceptingInput = false;
                                    Thread paccarCleanupThread = new Thread(() => PaccarManualCutoutSpecialHandling());
                                    paccarCleanupThread.Start();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a background thread: after 6000 ms it sends enable-all without waiting. The
        /// reply then reopens input through ParseMessage.
        /// </summary>
        private void PaccarManualCutoutSpecialHandling()
        {
            //  Put the vehicle into a state where it will remain running once engine speed governor stops
            Thread.Sleep(6000);
            RequestEnableAll();
        }

        protected override void OnStart()
        {
            // An out-of-range or non-numeric time empties the box and starts nothing.
            if (!ValidateEntry.ValiateAgainstMinMax(CutoutTime, MinCutoutTime, MaxCutoutTime))
            {
                //Ensure an invalid time is cleared
                CutoutTime = string.Empty;
                return;
            }

            if (staticPrecondition != null)
            {
                // Refreshes the value before comparing it, so the check uses a current reading. A
                // value that does not parse is treated as meeting the threshold.
                staticPrecondition.UpdateAttributes(DatapointAttributes.Value);
                staticPrecondition.UpdateDescriptions();

                // Example: a threshold of 54.4 and a reading of 40 show the warning. Only OK
                // starts the run, and this path does not add the automatic header line to the
                // description.
                if (Double.TryParse(staticPrecondition.Value, out double curCondVal) && curCondVal < desiredPreconVal)
                {
                    DialogMessage message = new DialogMessage(string.Format(Properties.Resources.StartWarningLowValue, staticPrecondition.LongDescription, staticPrecondition.Value, staticPrecondition.Units, (int)desiredPreconVal),
                        result =>
                        {
                            if (result == MessageBoxResult.OK)
                            {
                                if (testResult == null)
                                {
                                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                                }
                                StartAutomaticCutoutThread();
                            }
                            return;
                        })
                    {
                        Button = MessageBoxButton.OKCancel,
                        Icon = MessageBoxImage.Information,
                        Caption = Properties.Resources.Information
                    };

                    MessengerInstance.Send(message);

                    return;
                }
            }

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
            // Adds a heading line for the automatic run to the description, before the
            // per-injector lines that the replies append.
            testResultDescription += Environment.NewLine + Properties.Resources.Automatic + " " + Datapoint.LongDescription + Environment.NewLine;
            StartAutomaticCutoutThread();
        }

        private void StartAutomaticCutoutThread()
        {
            OnHidePreconditions();
            TestAcceptingInput = false;
            // Changing the label to Stop goes together with AutoCutoutRunning, which OnQuit checks
            // to signal testExiting instead of quitting.
            QuitText = Base.Properties.Resources.Stop;
            autoCutoutThread = new Thread(Thread_RunAutomaticTest);
            autoCutoutThread.Start();
        }

        //Pass -1 if no injector should be cut
        private void SetCutInjector(int injectorIndex = -1)
        {
            // Leaves at most one injector flagged. For example, index 2 sets only Injectors[2] to
            // true, and -1 clears them all.
            for (int i = 0; i < Injectors.Count; ++i)
            {
                Injectors[i].InjectorCut = (i == injectorIndex);
            }
        }

        //This will always return true - unless it blocks waiting for the exit signal, which can return false
        private bool CollectDataWhileInjectorDisabled(int waitTime)
        {
            //Start timing and collecting data
            Stopwatch watch = Stopwatch.StartNew();
            // Every result model starts collecting at the same moment, so each buffer covers the
            // same cutout window.
            foreach (AutoCutoutResultListModel singleResult in AutoCutoutResults)
            {
                singleResult.StartDataCollection();
            }

            //Wait for specified timeout period
            while (watch.ElapsedMilliseconds < waitTime)
            {
                // Checks the exit signal every 50 ms, so Stop takes effect within about 50 ms. An
                // early exit returns before the buffers are stopped and calculated, so the
                // interrupted injector's data is never finalised.
                if (testExiting.WaitOne(50))
                    return false;
            }

            //Stop data collection and finalize
            foreach (AutoCutoutResultListModel singleResult in AutoCutoutResults)
            {
                singleResult.StopDataCollection();
                singleResult.CalculateBufferData();
            }
            return true;
        }

        //Called from a separate thread
        private void Thread_RunAutomaticTest()
        {
            // Clears a Stop signal left over from an earlier run; otherwise the first collection
            // wait would return false at once.
            testExiting.Reset();

            foreach(AutoCutoutResultListModel singleResult in AutoCutoutResults)
            {
                singleResult.ClearBuffers();
            }

            //Disable start button
            StartTestEnabled = false;

            //Disable cutout time editing
            bool prevCutoutTimeEditable = CutoutTimeEditable;
            CutoutTimeEditable = false;
            AutoCutoutRunning = true;

            // Seconds become milliseconds, for example "10" gives 10000.
            int waitTime = (int)(double.Parse(CutoutTime) * 1000.0);

            //Cut one injector at a time
            for (int i = 0; i < Injectors.Count; ++i)
            {
                injectorBeingTested = i;
                TestAcceptingInput = false;
                ProgressText = Properties.Resources.PreparingToDisable + " " + InjectorHeaderLabel + " " + Injectors[injectorBeingTested].Description + "...";
                // Clears every cut flag before the request. The reply in ParseMessage then flags
                // just this injector, or leaves none flagged if the cut failed.
                SetCutInjector(-1);
                // Blocks until the vehicle replies. A SetCutoutFailed reply also releases the
                // wait, so data is collected for this injector either way.
                RequestCutInjector(injectorBeingTested, true);

                //Collect data but exit early if exit signaled
                if (!CollectDataWhileInjectorDisabled(waitTime))
                {
                    break;
                }
            }

            //Re-enable all injectors and wait for response signal
            TestAcceptingInput = false;
            // Runs after a normal finish and after a Stop alike, so the engine is always left with
            // every injector enabled. It blocks until the vehicle confirms.
            RequestEnableAll(true);
            StartTestEnabled = true;
            AutoCutoutRunning = false;
            CutoutTimeEditable = prevCutoutTimeEditable;
            QuitText = Base.Properties.Resources.Quit;
        }

        private bool CanCutInjector()
        {
            // A manual click is allowed only when a reply is not pending and no automatic run is
            // in progress.
            return TestAcceptingInput && !AutoCutoutRunning;
        }

        #endregion
    }
}
