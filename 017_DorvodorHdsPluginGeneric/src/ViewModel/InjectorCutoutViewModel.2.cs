using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.Helper;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Class to handle all events associated with the Injector Cutout screen.
    /// </summary>
    public class InjectorCutoutViewModel : PluginViewModelBase
    {
        private int injectorBeingTested;
        private bool manualCutoutMode;
        private bool multiCutoutMode;
        private bool automaticCutoutMode;

        private Thread autoCutoutThread;
        private bool autoCutoutRunning;
        private bool cutoutTimeEditable;
        private ManualResetEvent testExiting;
        private ManualResetEvent vehicleAppResponseReceived;
        private IXvdsDatapoint staticPrecondition;
        private double desiredPreconVal;
        private string injectorHeaderLabel;
        private string cutoutTime;
        private string minCutoutTime;
        private string maxCutoutTime;
        private string testResultDescription;
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Constructor the Injector Cutout ViewModel.
        /// </summary>
        public InjectorCutoutViewModel()
        {
            automaticCutoutMode = true;
            cutoutTimeEditable = true;
            testExiting = new ManualResetEvent(false);
            vehicleAppResponseReceived = new ManualResetEvent(false);

            QuitText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Quit;
            InjectorHeaderLabel = Properties.Resources.Injector;
            MinCutoutTime = "6";
            MaxCutoutTime = "15";
            CutoutTime = "10";
            ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.ClickStartToRunAutomatic;
            AutoCutoutResults = new ObservableCollection<AutoCutoutResultListModel>();

            if (IsInDesignModeStatic)
            {
                Injectors = new ObservableCollection<InjectorModel>
                {
                    new InjectorModel(() => true, 0, "1"),
                    new InjectorModel(() => true, 1, "2")
                };
                AutoCutoutResults = new ObservableCollection<AutoCutoutResultListModel>
                {
                    new AutoCutoutResultListModel("Engine Speed", "RPM", 2)
                };
                for (int i = 0; i < 2; i++)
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

        #region bindable properties
        /// <summary>
        /// Gets the Injector Header Label unquie per vehicle and display on a the Results and Manual Mode tab.
        /// </summary>
        public string InjectorHeaderLabel
        {
            get => injectorHeaderLabel;

            private set => Set(ref injectorHeaderLabel, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates Manual Cutout Mode radio button has been pressed.
        /// </summary>
        public bool ManualCutoutMode
        {
            get => manualCutoutMode;

            set
            {
                if (Set(ref manualCutoutMode, value) && value)
                {
                    AutomaticCutoutMode = false;
                    ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.ClickDesiredInjectorCylinderToCutout.Replace(Properties.Resources.InjectorSlashCylinder, InjectorHeaderLabel.ToLower());
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates Auto Cutout Mode radio button has been pressed.
        /// </summary>
        public bool AutomaticCutoutMode
        {
            get => automaticCutoutMode;

            set
            {
                if (Set(ref automaticCutoutMode, value) && value)
                {
                    ManualCutoutMode = false;
                    ProgressText = Dorvodor.Hds.Plugin.Base.Properties.Resources.ClickStartToRunAutomatic;
                }
                StartTestEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a collection of injectors that appear on the manual results screen for the user to select from.
        /// </summary>
        public ObservableCollection<InjectorModel> Injectors { get; private set; }

        /// <summary>
        /// Gets or sets a collection of results from the data collection during the cutout for the injector being tested.
        /// </summary>
        public ObservableCollection<AutoCutoutResultListModel> AutoCutoutResults { get; private set; }

        /// <summary>
        /// Gets or sets the seconds that it takes to complete injector cutout in auto cutout mode.
        /// </summary>
        public string CutoutTime
        {
            get => cutoutTime;

            set => Set(ref cutoutTime, value);
        }

        /// <summary>
        /// Gets or sets the minimum time possible to cutout one injector that is supported by all implementation of the vehicle module.
        /// </summary>
        public string MinCutoutTime
        {
            get => minCutoutTime;

            private set => Set(ref minCutoutTime, value);
        }

        /// <summary>
        /// Gets or sets the maximum time possible to cutout one injector that is supported by all implementation of the vehicle module.
        /// </summary>
        public string MaxCutoutTime
        {
            get => maxCutoutTime;

            private set => Set(ref maxCutoutTime, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates if the automatic cutout is running.
        /// </summary>
        public bool AutoCutoutRunning
        {
            get => autoCutoutRunning;

            set => Set(ref autoCutoutRunning, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates if the cutout time text box can be edited.
        /// </summary>
        public bool CutoutTimeEditable
        {
            get => cutoutTimeEditable;

            set => Set(ref cutoutTimeEditable, value);
        }
        #endregion bindable properties

        #region Method overrides

        public override void Cleanup()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
            // The worker is told to stop and joined before the result is saved, so the saved
            // description includes its last enable-all step. The join waits until the enable-all
            // response comes back.
            if (AutoCutoutRunning)
            {
                testExiting.Set();
                autoCutoutThread.Join();
            }

            // A record is saved only if a test was actually started, either manually or
            // automatically.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddTestResult(testResult);
            }

            base.Cleanup();
        }
        #endregion Method overrides

        #region Helper methods
        /// <summary>
        /// Sends the command with no injector number. When autoCutout is true, the calling thread
        /// blocks until a success or failure response arrives, so only the worker thread should
        /// pass true.
        /// </summary>
        public void RequestEnableAll(bool autoCutout = false)
        {
            vehicleAppResponseReceived.Reset();
            injectorBeingTested = -1;
            string message = $"{(int)TestCommand.HdsToVeh_RequestGenericCommand}";
            Module.SendMessageResponse(0, message);

            if (autoCutout)
            {
                vehicleAppResponseReceived.WaitOne();
            }
        }

        public void RequestSetInjectorState(int injectorNum, bool currentState)
        {
            // The value sent asks for the opposite of the current state: 1 when the injector is
            // running, 0 when it is already cut.
            int flip = currentState ? 0 : 1;
            injectorBeingTested = injectorNum;
            string message = $"{(int)TestCommand.HdsToVeh_RequestGenericCommand}§{injectorNum:d}§{flip:d}";
            Module.SendMessageResponse(0, message);
        }

        /// <summary>
        /// Resets the wait handle before sending, so an earlier response cannot release this wait.
        /// </summary>
        public void RequestCutInjector(int injectorNum, bool autoCutout = false)
        {
            vehicleAppResponseReceived.Reset();
            injectorBeingTested = injectorNum;
            string message = $"{(int)TestCommand.HdsToVeh_RequestGenericCommand}§{injectorNum:d}";
            Module.SendMessageResponse(0, message);
            if (autoCutout)
            {
                vehicleAppResponseReceived.WaitOne();
            }
        }

        public List<IXvdsDatapoint> GetDatapointsByUdi(Udi[] udis)
        {
            // Udis with no matching datapoint are skipped, so the list can be shorter than the
            // input array.
            return udis.Select(udi => Module.GetDatapoint(udi)).Where(dp => dp != null).ToList();
        }
        #endregion Helper methods

        #region Message handling
        /// <summary>
        /// Parses a colon separated string array and based on the first value, perform appropriate action.
        /// </summary>
        /// <param name="fields">Multi-dimensional array of data passed from the Vehicle Application.</param>
        public override void ParseMessage(string[] fields)
        {
            string message;
            // The index advances inside the body: each command reads its own argument fields with
            // i++, so a command followed by too few fields throws at the read rather than ending
            // the loop.
            for (int i = 0; i < fields.Length;)
            {
                if (int.TryParse(fields[i++], out int command))
                {
                    if (Enum.IsDefined(typeof(TestCommand), command))
                    {
                        switch ((TestCommand)command)
                        {
                            case TestCommand.VehToHds_StartTest:
                                HandleStartTestCommand(fields);
                                // After the start-test command the scan index jumps to 5, which
                                // assumes that command and its fields take up the first five
                                // entries of the array.
                                i = 5;
                                break;
                            case TestCommand.VehToHds_GenericResponse_Success:
                                // The wait handle is released before the screen updates so that a
                                // worker thread blocked in RequestCutInjector or RequestEnableAll
                                // goes on; a failure response releases it too, so the automatic
                                // run never stalls on a rejected request.
                                vehicleAppResponseReceived.Set();
                                // In multi-cutout mode only the one injector that was addressed
                                // toggles, so several can stay cut at once; otherwise
                                // SetCutInjector leaves at most one injector marked cut.
                                if (multiCutoutMode && injectorBeingTested != -1)
                                {
                                    Injectors[injectorBeingTested].InjectorCut = !Injectors[injectorBeingTested].InjectorCut;
                                    message = Injectors[injectorBeingTested].InjectorCut ? Properties.Resources.Disabled : Properties.Resources.Enabled;
                                    message = $"{message} {InjectorHeaderLabel} {Injectors[injectorBeingTested].Description}";
                                    ProgressText = message;
                                }
                                else
                                {
                                    // An injectorBeingTested of -1 is the marker for an enable-all
                                    // request, set by RequestEnableAll.
                                    ProgressText = injectorBeingTested == -1 ? $"{Properties.Resources.EnabledAll} {InjectorHeaderLabel}s." :
                                        $"{Properties.Resources.Disabled} {InjectorHeaderLabel} {Injectors[injectorBeingTested].Description}.";
                                    SetCutInjector(injectorBeingTested);
                                }
                                testResultDescription += $"{ProgressText}{Environment.NewLine}";
                                TestAcceptingInput = true;
                                break;

                            case TestCommand.VehToHds_GenericResponse_Failure:
                                vehicleAppResponseReceived.Set();
                                TestAcceptingInput = true;
                                // The failure text depends on the injector's current cut flag: a
                                // cut injector means re-enabling failed, an uncut one means
                                // disabling failed.
                                if (injectorBeingTested == -1)
                                {
                                    ProgressText = string.Format(Properties.Resources.FailedEnableAllInSome, InjectorHeaderLabel);
                                }
                                else if (Injectors[injectorBeingTested].InjectorCut)
                                {
                                    ProgressText = string.Format(Properties.Resources.FailedEnableWaitToRetry, Injectors[injectorBeingTested].Description);
                                }
                                else
                                {
                                    ProgressText = string.Format(Properties.Resources.FailedDisableWaitToRetry, Injectors[injectorBeingTested].Description);
                                }
                                testResultDescription += $"{ProgressText}{Environment.NewLine}";
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Enum.IsDefined(typeof(InjectorCutoutTestCommand), command))
                    {
                        switch ((InjectorCutoutTestCommand)command)
                        {
                            case InjectorCutoutTestCommand.SetCutoutTimeConstraints:
                                // On a field that fails to parse, continue goes on scanning from
                                // the next field, and the values already consumed are dropped.
                                if (!int.TryParse(fields[i++], out int minCutoutTime)) { continue; }

                                if (!int.TryParse(fields[i++], out int maxCutoutTime)) { continue; }

                                MinCutoutTime = minCutoutTime.ToString();
                                MaxCutoutTime = maxCutoutTime.ToString();
                                break;
                            case InjectorCutoutTestCommand.SetInjectorLabels:
                                string[] injectorDescriptionText = fields[i++].Split(';');
                                for (int temp = 0; temp < injectorDescriptionText.Length; temp++)
                                {
                                    if (injectorDescriptionText[temp].StartsWith(Properties.Resources.CylinderBlank)
                                        || injectorDescriptionText[temp].StartsWith(Properties.Resources.InjectorBlank))
                                    {
                                        // Only labels of at least ten characters are shortened, by
                                        // dropping their first nine characters; shorter labels
                                        // keep the description the injector already has.
                                        if (injectorDescriptionText[temp].Length >= 10)
                                        {
                                            injectorDescriptionText[temp] = injectorDescriptionText[temp].Substring(9);
                                            // Labels are matched to injectors by position, so the
                                            // label list must not be longer than the Injectors
                                            // collection.
                                            Injectors[temp].Description = injectorDescriptionText[temp];
                                        }
                                    }
                                }
                                break;
                            case InjectorCutoutTestCommand.SetInjectorHeaderLabel:
                                InjectorHeaderLabel = fields[i++];
                                break;
                            case InjectorCutoutTestCommand.SetStaticPreconditionValue:
                                // The value is received in Fahrenheit and converted for metric
                                // units, e.g. 150 becomes (150 - 32) / 1.8, about 65.6.
                                desiredPreconVal = double.Parse(fields[i++]);
                                if (Module.UnitType == UnitType.Metric)
                                {
                                    desiredPreconVal = (desiredPreconVal - 32) / 1.8;
                                }
                                break;
                            case InjectorCutoutTestCommand.SetFixedCutoutTime:
                                if (!int.TryParse(fields[i++], out int fixedCutoutTime))
                                {
                                    continue;
                                }
                                CutoutTime = fixedCutoutTime.ToString();
                                CutoutTimeEditable = false;
                                break;
                            case InjectorCutoutTestCommand.AllowMultiInjectorCutout:
                                bool.TryParse(fields[i++], out multiCutoutMode);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to override event fired when the Quit User Interface (UI) button is pressed.
        /// </summary>
        protected override void OnQuit()
        {
            // While a run is active, Quit only signals the worker; the run stops the current
            // cutout, re-enables every injector and then restores the Quit text.
            if (AutoCutoutRunning)
            {
                testExiting.Set();
                return;
            }

            base.OnQuit();
        }
        #endregion

        #region Private methods.
        /// <summary>
        /// Retrieves the static precondition and set the min value that should be displayed
        /// to the user at the start of the test.
        /// </summary>
        private void SetupStaticPrecondition()
        {
            if ((staticPrecondition = Module.GetDatapoint(Udi.CliConnectionEngCoolant)) != null)
            {
                // The first coolant datapoint found sets both the value that is watched and its
                // threshold; when neither exists, staticPrecondition stays null and the coolant
                // warning is skipped.
                desiredPreconVal = 130;
            }
            else if ((staticPrecondition = Module.GetDatapoint(Udi.EcmConnectionEngCoolant)) != null)
            {
                desiredPreconVal = 150;
            }

            // Thresholds are written in Fahrenheit; 130 converts to about 54.4 and 150 to about
            // 65.6 in metric.
            if (Module.UnitType == UnitType.Metric)
            {
                desiredPreconVal = (desiredPreconVal - 32) / 1.8;
            }
        }

        /// <summary>
        /// Any manual click creates the test record lazily, so later clicks add to the same record.
        /// </summary>
        private void InjectorModel_InjectorCutRequested(object sender, int index)
        {
            OnHidePreconditions();
            TestAcceptingInput = false;

            if (multiCutoutMode)
            {
                RequestSetInjectorState(index, Injectors[index].InjectorCut);
            }
            else
            {
                // In single-cut mode, clicking an injector that is already cut re-enables all
                // injectors instead of sending a single enable.
                if (Injectors[index].InjectorCut)
                {
                    RequestEnableAll(false);
                }
                else
                {
                    RequestCutInjector(index, false);
                }
            }

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Samples arrive on the module's thread and are kept only for datapoints that have a
            // result row.
            AutoCutoutResultListModel resultData = AutoCutoutResults.FirstOrDefault(res => res.Datapoint.Id == e.Datapoint.Id);
            resultData?.TakeDataSample(e.Datapoint.Value);
        }

        protected override void OnStart()
        {
            // An out-of-range time clears the box and does not start, so the time parsed later in
            // the worker is known to be in range.
            if (!ValidateEntry.ValiateAgainstMinMax(CutoutTime, MinCutoutTime, MaxCutoutTime))
            {
                CutoutTime = string.Empty;
                return;
            }

            if (staticPrecondition != null)
            {
                staticPrecondition.UpdateAttributes(DatapointAttributes.DatapointValue);
                staticPrecondition.UpdateDescriptions();
                // A coolant value that cannot be parsed counts as warm enough, and the test starts
                // without a warning.
                if (double.TryParse(staticPrecondition.Value, out double curPreconVal) && curPreconVal < desiredPreconVal)
                {
                    // The test starts only if the user confirms with OK, and the thread is then
                    // started from the dialog callback. This path does not append the "Automatic"
                    // header to the description.
                    var msg = new DialogMessage(
                    string.Format(Properties.Resources.StartWarningLowValue,
                        staticPrecondition.LongDescription, staticPrecondition.Value, staticPrecondition.Units, (int)desiredPreconVal),
                        delegate (MessageBoxResult result)
                        {
                            if (result == MessageBoxResult.OK)
                            {
                                if (testResult == null)
                                {
                                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                                }
                                StartAutomaticCutoutThread();
                            }
                        })
                    {
                        Button = MessageBoxButton.OKCancel,
                        Icon = MessageBoxImage.Asterisk,
                        Caption = Properties.Resources.Information
                    };
                    MessengerInstance.Send(msg);
                    return;
                }
            }

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            testResultDescription += $"{Environment.NewLine}{ Properties.Resources.Automatic} {Datapoint.LongDescription}{Environment.NewLine}";
            StartAutomaticCutoutThread();
        }

        private void StartAutomaticCutoutThread()
        {
            OnHidePreconditions();
            TestAcceptingInput = false;
            QuitText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Stop;
            autoCutoutThread = new Thread(Thread_RunAutomaticTest);
            autoCutoutThread.Start();
        }

        private void SetCutInjector(int injectorIndex = -1)
        {
            for (int i = 0; i < Injectors.Count; i++)
            {
                Injectors[i].InjectorCut = i == injectorIndex;
            }
        }

        /// <summary>
        /// Returns false at once if Quit is signalled, leaving collection running and buffers not
        /// calculated for that injector. The Quit flag is polled every 50 ms, so a stop takes
        /// effect within about that time.
        /// </summary>
        private bool CollectDataWhileInjectorDisabled(int waitTime)
        {
            Stopwatch timer = Stopwatch.StartNew();
            foreach (AutoCutoutResultListModel result in AutoCutoutResults)
            {
                result.StartDataCollection();
            }
            while (timer.ElapsedMilliseconds < waitTime)
            {
                //Wait for cutoutTime, but exit if the test is abandoned by the Quit Button
                if (testExiting.WaitOne(50)) { return false; }
            }
            foreach (AutoCutoutResultListModel result in AutoCutoutResults)
            {
                result.StopDataCollection();
                result.CalculateBufferData();
            }
            return true;
        }

        private void Thread_RunAutomaticTest()
        {
            // The exit flag is cleared before the loop, so a Quit pressed before this run does not
            // end it at once.
            testExiting.Reset();
            foreach (AutoCutoutResultListModel result in AutoCutoutResults)
            {
                result.ClearBuffers();
            }

            StartTestEnabled = false;
            // A fixed cutout time from the vehicle has already made the box read-only; the earlier
            // state is saved so it is put back when the run ends.
            bool tempEditable = CutoutTimeEditable;
            CutoutTimeEditable = false;
            AutoCutoutRunning = true;
            // Seconds become milliseconds, e.g. "10" gives 10000 and "7.5" gives 7500.
            int cutoutTimeMs = (int)(double.Parse(CutoutTime) * 1000);
            for (int i = 0; i < Injectors.Count; i++)
            {
                injectorBeingTested = i;
                TestAcceptingInput = false;
                ProgressText = $"{Properties.Resources.PreparingToDisable} {InjectorHeaderLabel} {Injectors[injectorBeingTested].Description}...";
                // Every injector is shown as enabled until the vehicle confirms the next cut.
                SetCutInjector();
                RequestCutInjector(injectorBeingTested, true);

                if (!CollectDataWhileInjectorDisabled(cutoutTimeMs))
                {
                    break;
                }
            }
            TestAcceptingInput = false;
            // All injectors are re-enabled after the loop whether it finished or was stopped, and
            // the thread blocks until the vehicle responds.
            RequestEnableAll(true);
            StartTestEnabled = true;
            AutoCutoutRunning = false;
            CutoutTimeEditable = tempEditable;
            QuitText = Dorvodor.Hds.Plugin.Base.Properties.Resources.Quit;
        }

        private bool CanCutInjector()
        {
            return TestAcceptingInput && !AutoCutoutRunning;
        }
        #endregion Private methods.
    }
}
