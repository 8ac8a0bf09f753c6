/*
 * Drives the injector cutout screen: the user either clicks one injector to disable it or starts
 * an automatic sweep that disables each injector in turn for the entered cutout time while
 * sampling readings. Requests go to the vehicle's test program through Module, and its replies
 * arrive in ParseMessage, which updates the cut marks and progress text. ParseMessage also sets
 * vehicleAppResponseReceived, which releases the sweep thread that waits after each request.
 * Samples are kept per datapoint in ParameterData as one minimum, average and maximum per
 * injector. Quit or Cleanup during a sweep sets testExiting, which ends sampling and re-enables
 * all injectors.
 */
namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Threading;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Common.Models;
    using Dorvodor.Hds.Plugins.Lmt.Entities;
    using Dorvodor.Hds.Plugins.Lmt.Model;
    using Dorvodor.Xvds;

    public partial class InjectorCutoutViewModel : LmtPluginViewModel
    {
        public InjectorCutoutViewModel()
        {
            InjectorHeaderLabel = "Injector";
            // The default cutout range is 6 to 15 seconds, with 10 entered; OnRunAutomaticCutout
            // validates CutoutTime against these bounds.
            MinCutoutTime = "6";
            MaxCutoutTime = "15";
            CutoutTime = "10";

            ProgressText = "Click an injector to disable, or click Run Automatic to start automated test.";

            Datapoints = new ObservableCollection<DatapointModel>();

            // Only the designer gets sample rows; at run time Injectors is not filled here.
            if (IsInDesignModeStatic)
            {
                Injectors = new ObservableCollection<InjectorModel>
                {
                    new InjectorModel(() => true, 0, "Injector 1")
                    {
                        Minimum = "0",
                        Average = "500.0",
                        Maximum = "1000"
                    },
                    new InjectorModel(() => true, 1, "Injector 2")
                    {
                        Minimum = "0",
                        Average = "500.0",
                        Maximum = "1000"
                    }
                };
                Injectors[0].InjectorCut = true;
            }
        }

        #region Properties

        public string InjectorHeaderLabel
        {
            get { return injectorHeaderLabel; }
            private set { Set(ref injectorHeaderLabel, value); }
        }

        public ObservableCollection<InjectorModel> Injectors { get; private set; }

        public string CutoutTime
        {
            get { return cutoutTime; }
            set { Set(ref cutoutTime, value); }
        }

        public DatapointModel UserSelectedDatapoint
        {
            get { return userSelectedDatapoint; }
            set
            {
                // Changing the selected datapoint redraws the per-injector minimum, average and
                // maximum columns for it.
                if (Set(ref userSelectedDatapoint, value))
                {
                    UpdateCollectedValuesInView();
                }
            }
        }

        public ObservableCollection<DatapointModel> Datapoints { get; private set; }

        public string MinCutoutTime
        {
            get { return minCutoutTime; }
            private set
            {
                if (Set(ref minCutoutTime, value))
                {
                    // CutoutRangeString is computed, so a change to either bound must raise its
                    // notification; with the defaults it reads "Cutout Time (6 - 15 sec): ".
                    RaisePropertyChanged(() => CutoutRangeString);
                }
            }
        }

        public string MaxCutoutTime
        {
            get { return maxCutoutTime; }
            private set
            {
                if (Set(ref maxCutoutTime, value))
                {
                    RaisePropertyChanged(() => CutoutRangeString);
                }
            }
        }

        public string CutoutRangeString
        {
            get { return "Cutout Time (" + MinCutoutTime + " - " + MaxCutoutTime + " sec): "; }
        }

        public bool AutoCutoutRunning
        {
            get { return autoCutoutRunning; }
            set
            {
                if (Set(ref autoCutoutRunning, value))
                {
                    // The sweep thread sets this, so the requery is posted to the UI thread; that
                    // re-enables RunAutomaticCutoutCommand when the sweep ends.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }

        /// <summary>Gets the command to run the automatic cutout test.</summary>
        /// <value>The command.</value>
        public ICommand RunAutomaticCutoutCommand
        {
            // Unavailable while a sweep runs or while a vehicle reply is awaited.
            get { return new RelayCommand(OnRunAutomaticCutout, () => TestAcceptingInput && AutoCutoutRunning == false); }
        }

        #endregion Properties

        #region Methods

        /// <summary>Cleans up.</summary>
        public override void Cleanup()
        {
            // Signals the sweep to stop and waits for its thread, which re-enables all injectors
            // and clears AutoCutoutRunning before it exits. The OnQuit that base.Cleanup calls
            // therefore sees no sweep running and sends the quit message.
            if (AutoCutoutRunning)
            {
                testExiting.Set();
                autoCutoutThread.Join();
            }

            base.Cleanup();
        }

        public void RequestEnableAll()
        {
            // Reset before sending so only a reply to this request can release the wait; a
            // cylinderBeingTested of -1 tells ParseMessage that the reply concerns enabling all.
            vehicleAppResponseReceived.Reset();
            cylinderBeingTested = -1;

            var msg = $"{TestCommand.ContinueRequested:d}";

            Module.SendMessageResponse(0, msg);

            // Only the sweep thread blocks here until ParseMessage sees a success or failure
            // reply; a UI click returns at once, and the reply re-enables input later.
            if (autoCutoutRunning)
            {
                vehicleAppResponseReceived.WaitOne();
            }
        }

        public void RequestCutInjector(int injectorNum)
        {
            vehicleAppResponseReceived.Reset();
            cylinderBeingTested = injectorNum;

            // The injector index follows the continue command's integer value after a § separator.
            var msg = $"{TestCommand.ContinueRequested:d}§{injectorNum:d}";

            Module.SendMessageResponse(0, msg);

            if (autoCutoutRunning)
            {
                vehicleAppResponseReceived.WaitOne();
            }
        }

        public List<IXvdsDatapoint> GetDatapointsByUdi(Udi[] udis)
        {
            // Udis the module does not resolve are dropped, so the result can be shorter than the
            // input and positions need not match.
            var datapoints = udis.Select((udi) => Module.GetDatapoint(udi)).Where((dp) => dp != null).ToList();
            return datapoints;
        }

        public override void ParseMessage(string[] fields)
        {
            // Walks the fields as integer command codes; a command that takes an argument consumes
            // the following field by advancing i. Non-numeric fields and unknown codes are
            // skipped.
            var i = 0;
            while (i < fields.Length)
            {
                var result = -1;
                if (int.TryParse(fields[i++], out result) == false)
                {
                    continue;
                }

                // TestCommand is tried first, so a code defined in both enums is handled as a
                // TestCommand.
                if (Enum.IsDefined(typeof(TestCommand), result) == false)
                {
                    if (Enum.IsDefined(typeof(InjectorCutoutTestCommand), result) == false)
                    {
                        continue;
                    }

                    var command = (InjectorCutoutTestCommand)result;

                    switch (command)
                    {
                        case InjectorCutoutTestCommand.SetStaticPreconditionValue:
                            // The argument is read as a Fahrenheit threshold for the static
                            // precondition and converted as in SetupStaticPrecondition; a
                            // non-numeric argument makes Double.Parse throw.
                            desiredPreconVal = Double.Parse(fields[i++]);
                            if (Module.UnitType == UnitType.METRIC)
                            {
                                // Convert to celsius if metric units are requested
                                desiredPreconVal = (desiredPreconVal - 32) / 1.8d;
                            }

                            break;

                        case InjectorCutoutTestCommand.SetCutoutTimeConstraints:
                            // The minimum and the maximum cutout time follow in two fields.
                            MinCutoutTime = fields[i++];
                            MaxCutoutTime = fields[i++];
                            break;

                        case InjectorCutoutTestCommand.SetCylinderLabels:
                            // Semicolon-separated labels are assigned by position, label n to
                            // Injectors[n], so Injectors must hold at least as many entries as
                            // there are labels.
                            var labels = fields[i++].Split(';');
                            for (var n = 0; n < labels.Length; n++)
                            {
                                Injectors[n].Description = labels[n];
                            }
                            break;

                        case InjectorCutoutTestCommand.SetInjectorHeaderLabel:
                            InjectorHeaderLabel = fields[i++];
                            break;
                    }

                    continue;
                }

                var val = (TestCommand)result;
                switch (val)
                {
                    case TestCommand.StartTestRequested:
                        HandleStartTestCommand(fields);
                        // HandleStartTestCommand receives the whole field array, and parsing here
                        // then resumes at index 5.
                        i = 5;
                        break;

                    case TestCommand.ContinueActiveCommandSucceeded:
                        // The sweep thread is released first. The rest updates the view for the
                        // injector named by cylinderBeingTested, where -1 means all injectors were
                        // enabled.
                        vehicleAppResponseReceived.Set();

                        var statusMsg = cylinderBeingTested == -1
                            ? $"Enabled all {InjectorHeaderLabel}s."
                            : $"Disabled {Injectors[cylinderBeingTested].Description}";

                        ProgressText = statusMsg;
                        // Marks only the cut injector, or clears every mark after an enable-all.
                        SetCutCylinder(cylinderBeingTested);

                        TestAcceptingInput = true;
                        break;

                    case TestCommand.ContinueActiveCommandFailed:
                        // A failure also releases the sweep, which goes on to sampling; the cut
                        // marks are left as they were.
                        vehicleAppResponseReceived.Set();

                        TestAcceptingInput = true;
                        ProgressText = cylinderBeingTested == -1
                            ? $"Failed to Enable all {InjectorHeaderLabel}s."
                            : $"Failed to Disable {Injectors[cylinderBeingTested].Description}. Wait 30 seconds and retry.";

                        break;
                }
            }
        }

        /// <summary>Signals a running automatic test to exit, otherwise sends the QuitCommand to the vehicle application.</summary>
        protected override void OnQuit()
        {
            // During a sweep Quit only asks the thread to stop; sending the quit message is left
            // to Cleanup's check of quitCommandSent.
            if (AutoCutoutRunning)
            {
                testExiting.Set();
            }
            else
            {
                base.OnQuit();
            }
        }

        #endregion Methods

        #region Private Fields and Classes

        #region Fields

        /// <summary>
        /// ParseMessage sets this on each success or failure reply, and it is reset before each
        /// request; only the sweep thread waits on it.
        /// </summary>
        private ManualResetEvent vehicleAppResponseReceived = new ManualResetEvent(false);
        /// <summary>
        /// Quit or Cleanup sets this to stop a sweep; it is reset at the start of each sweep.
        /// </summary>
        private ManualResetEvent testExiting = new ManualResetEvent(false);

        /// <summary>
        /// Index of the injector last requested, or -1 for enable-all; ParseMessage reads it to
        /// word the reply and set the cut marks.
        /// </summary>
        private int cylinderBeingTested;
        private Thread autoCutoutThread;
        private bool autoCutoutRunning;

        private IXvdsDatapoint staticPrecondition;
        private double desiredPreconVal;

        private string injectorHeaderLabel;
        private string cutoutTime;

        private string minCutoutTime;
        private string maxCutoutTime;

        private DatapointModel userSelectedDatapoint;

        private List<ParameterData> selectableDatapointData = new List<ParameterData>();

        #endregion Fields

        #region Methods

        private void SetupStaticPrecondition()
        {
            // Uses the first of the two datapoints the module provides, with a Fahrenheit
            // threshold of 130 or 150. If neither exists, staticPrecondition stays null and no
            // threshold check runs.
            if ((staticPrecondition = Module.GetDatapoint(Udi.VEHICLESTATEMACHINE)) != null)
            {
                desiredPreconVal = 130;
            }
            else if ((staticPrecondition = Module.GetDatapoint(Udi.VEHICLECONTINUOUSSETUP)) != null)
            {
                desiredPreconVal = 150;
            }

            // Metric example: 130 becomes (130 - 32) / 1.8, about 54.4, and 150 becomes about
            // 65.6.
            if (Module.UnitType == UnitType.METRIC)
            {
                // Convert to celsius if metric units are requested
                desiredPreconVal = (desiredPreconVal - 32) / 1.8d;
            }
        }

        private void InjectorModel_InjectorCutRequested(object sender, int index)
        {
            TestAcceptingInput = false;

            // Clicking an injector that is already cut re-enables all injectors; any other click
            // requests that one. Input stays off until the reply arrives.
            if (Injectors[index].InjectorCut)
            {
                RequestEnableAll();
            }
            else
            {
                RequestCutInjector(index);
            }
        }

        private void UpdateCollectedValuesInView()
        {
            // Only datapoints that have collected data can be shown; for any other, the columns
            // are left as they are.
            var data = selectableDatapointData.FirstOrDefault((ParameterData parameterData) => parameterData.Datapoint.Id == UserSelectedDatapoint.Id);
            if (data == null)
            {
                return;
            }

            var datapoint = UserSelectedDatapoint.Datapoint;

            // Buffer entry i belongs to injector i because each completed injector adds exactly
            // one entry.
            var dataBufferCount = data.BufferCount;
            double min = 0, avg = 0, max = 0;
            for (var i = 0; i < dataBufferCount; i++)
            {
                data.GetBufferDataAt(i, out min, out avg, out max);

                // The minimum and maximum use N0 when the minimum is whole and N1 otherwise, so a
                // minimum of 790 prints as 790 and 790.25 as 790.3. The average always uses N1.
                var datapointString = min % 1 == 0 ? "N0" : "N1";
                Injectors[i].Average = $"{avg:N1} {datapoint.Units}";
                Injectors[i].Minimum = $"{min.ToString(datapointString)} {datapoint.Units}";
                Injectors[i].Maximum = $"{max.ToString(datapointString)} {datapoint.Units}";
            }

            // Injectors not yet sampled show blank cells, which also blanks every row at the start
            // of a sweep.
            for (var i = dataBufferCount; i < Injectors.Count; i++)
            {
                Injectors[i].Average = Injectors[i].Minimum = Injectors[i].Maximum = string.Empty;
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Updates the matching model by Id; readings for datapoints that are not in Datapoints
            // are ignored.
            var datapoint = Datapoints.FirstOrDefault((DatapointModel md) => md.Datapoint.Id == e.Datapoint.Id);

            if (datapoint != default(DatapointModel))
            {
                datapoint.UpdateDatapoint(e.Datapoint);
            }
        }

        private void OnRunAutomaticCutout()
        {
            // An invalid cutout time clears the entry, and no sweep starts.
            if (NumericTestViewModel.ValidateEntry(CutoutTime, MinCutoutTime, MaxCutoutTime) == false)
            {
                CutoutTime = string.Empty;
                return;
            }

            // When a precondition datapoint was found, its reading is refreshed and compared with
            // desiredPreconVal; a non-numeric reading skips the comparison.
            if (staticPrecondition != default(IXvdsDatapoint))
            {
                staticPrecondition.UpdateAttributes(DatapointAttributes.READ | DatapointAttributes.UNIT);
                staticPrecondition.UpdateDescriptions();
                var val = 0.0d;

                // Check to see if static precondition value is below the threshold, warn the user that the test will fail
                if (Double.TryParse(staticPrecondition.Value, out val) && val < desiredPreconVal) {
                    var message = $"{staticPrecondition.LongDescription} is currently {staticPrecondition.Value} {staticPrecondition.Units}. " +
                        $"We recommend that the Automatic Cutout test be run at no less than {(int)desiredPreconVal} {staticPrecondition.Units} in " +
                        $"order to ensure accurate results. Click OK to proceed anyway.";
                }
            }

            TestAcceptingInput = false;
            // The sweep runs on its own thread because it blocks on vehicle replies and samples
            // for seconds per injector.
            autoCutoutThread = new Thread(Thread_RunAutomaticTest);
            autoCutoutThread.Start();
        }

        private void SetCutCylinder(int cylinder = -1)
        {
            for (var i = 0; i < Injectors.Count; i++)
            {
                // With the default of -1 no index matches, so every mark is cleared.
                Injectors[i].InjectorCut = (i == cylinder);
            }
        }

        private bool CollectDataWhileInjectorDisabled(int waitTime, IEnumerable<ParameterData> selectableDatapointData)
        {
            var waitStopwatch = Stopwatch.StartNew();
            // Samples every datapoint about once per 10 ms exit check until waitTime ms pass; 10
            // seconds gives roughly a thousand rounds, fewer when sampling is slow.
            while (waitStopwatch.ElapsedMilliseconds < waitTime)
            {
                if (testExiting.WaitOne(10))
                {
                    // Leaving early skips CalculateBufferData, so the interrupted injector gets no
                    // entry.
                    return false;
                }

                foreach (var data in selectableDatapointData)
                {
                    data.TakeDataSample();
                }
            }

            foreach (var data in selectableDatapointData)
            {
                data.CalculateBufferData();
            }
            return true;
        }

        private void Thread_RunAutomaticTest()
        {
            // Clears any earlier exit signal so a previous Quit does not end this sweep at once;
            // old results are then cleared and the columns blanked.
            testExiting.Reset();
            foreach (var data in selectableDatapointData)
            {
                data.ClearBuffers();
            }
            UpdateCollectedValuesInView();

            // Must be true before the first request so RequestCutInjector waits for each reply.
            AutoCutoutRunning = true;

            // A cutout time of "7.5" gives 7500 ms per injector.
            var cutoutMs = (int)(double.Parse(CutoutTime) * 1000);
            for (var i = 0; i < Injectors.Count; i++)
            {
                cylinderBeingTested = i;
                TestAcceptingInput = false;
                ProgressText = $"Preparing to Disable {Injectors[cylinderBeingTested].Description}...";
                // Clears all marks while the request is pending; the success reply marks the cut
                // injector.
                SetCutCylinder();
                RequestCutInjector(cylinderBeingTested);

                if (CollectDataWhileInjectorDisabled(cutoutMs, selectableDatapointData) == false)
                {
                    break;
                }

                UpdateCollectedValuesInView();
            }

            // Runs after a full sweep or an early exit; RequestEnableAll still waits here because
            // AutoCutoutRunning is not cleared until afterwards.
            TestAcceptingInput = false;
            // Enable all cylinders
            RequestEnableAll();

            // Prepare the view for user interaction
            AutoCutoutRunning = false;
        }

        #endregion Methods

        #region Nested classes

        /// <summary>
        /// Collects samples for one datapoint. dataBuffer holds raw readings for the injector being
        /// cut, and each CalculateBufferData folds them into one minimum, average and maximum
        /// entry. The three lists therefore grow in step, one entry per injector.
        /// </summary>
        private class ParameterData
        {
            public ParameterData(IXvdsDatapoint dp)
            {
                Datapoint = dp;
            }

            public IXvdsDatapoint Datapoint { get; private set; }

            public int BufferCount
            {
                get { return minimumValues.Count; }
            }

            public void TakeDataSample()
            {
                var val = 0.0d;
                Datapoint.UpdateAttributes(DatapointAttributes.VALUE);
                // Each sample refreshes the value first; readings that do not parse as numbers are
                // dropped.
                if (Double.TryParse(Datapoint.Value, out val))
                {
                    dataBuffer.Add(val);
                }
            }

            public void CalculateBufferData()
            {
                // Samples of 800, 820 and 790 give a minimum of 790, an average of 803.33 and a
                // maximum of 820.
                if (this.dataBuffer.Any())
                {
                    this.minimumValues.Add(this.dataBuffer.Min());
                    this.averageValues.Add(this.dataBuffer.Average());
                    this.maximumValues.Add(this.dataBuffer.Max());

                    this.dataBuffer.Clear();
                }
                else
                {
                    // With no samples, zeros are stored so later entries still line up with their
                    // injectors.
                    this.minimumValues.Add(0.0d);
                    this.averageValues.Add(0.0d);
                    this.maximumValues.Add(0.0d);
                }
            }

            public void GetBufferDataAt(int index, out double minimum, out double average, out double maximum)
            {
                minimum = minimumValues[index];
                average = averageValues[index];
                maximum = maximumValues[index];
            }

            public void ClearBuffers()
            {
                this.minimumValues.Clear();
                this.averageValues.Clear();
                this.maximumValues.Clear();
                this.dataBuffer.Clear();
            }

            private List<double> minimumValues = new List<double>();
            private List<double> averageValues = new List<double>();
            private List<double> maximumValues = new List<double>();

            private List<double> dataBuffer = new List<double>();
        }

        #endregion Nested classes

        #endregion Private Fields and Classes
    }
}
