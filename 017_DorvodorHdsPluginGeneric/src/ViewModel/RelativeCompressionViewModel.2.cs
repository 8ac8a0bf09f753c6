using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Numerics;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Entities;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;
using Resources = Dorvodor.Hds.Plugin.Generic.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class RelativeCompressionViewModel : PluginViewModelBase
    {
        private class RelativeCompressionNumericLabelProvider : NumericLabelProvider
        {
            public string[] InjectorLabels { get; set; }

            public override string FormatLabel(IComparable dataValue)
            {
                // Only double axis values carry a label. Any other type is drawn blank.
                if (dataValue.GetType() != typeof(double)) return string.Empty;

                var dbl = (double)dataValue;
                // Chart x values are 1-based cylinder positions, so x=1 maps to the first
                // firing-order label. Fractional x values are truncated, so 1.5 also shows the
                // first label. Values below 1 or past the last label show nothing.
                var index = (int)dbl - 1;
                if (index < 0 || index >= InjectorLabels.Length) return string.Empty;

                return InjectorLabels[index];
            }
        }

        private int cylinderToCut = -1;
        private bool contributionTestStarted;
        private CompressionTestType testType;
        private List<IXvdsDatapoint> cylinderDatapoints = new List<IXvdsDatapoint>();
        private IXvdsDatapoint engineRpmDatapoint;
        private Thread compressionTestThread;
        private IXvdsDatapoint injectorStatusDatapoint;
        private ManualResetEvent stopSignal = new ManualResetEvent(false);
        private bool countdownTimerVisible;
        private bool graphVisible;
        private bool testStarted;
        private bool resetVisible;
        private string engineSpeedValue = string.Empty;
        private string countdownTimerText;
        private string testResultsDescription;
        private RelativeCompressionNumericLabelProvider labelProvider = new RelativeCompressionNumericLabelProvider();
        private int[] cylindersInFiringOrder;
        private ICommand startCompressionTestCommand;
        private ICommand resetTestCommand;
        private bool compressionThreadRunning;
        private bool resetButtonClicked;
        private VehicleHistoryTestResult testResult;

        public RelativeCompressionViewModel()
        {
            ProgressText = BaseResources.PressStartToBegin;

            DataSeries = new ObservableCollection<IRenderableSeries>();
            // Six line series form the history trail. Only the last one, index 5, is highlighted.
            for (int i = 0; i < 6; i++)
            {
                DataSeries.Add(new FastLineRenderableSeries
                               {
                                   AntiAliasing = true,
                                   ResamplingMode = ResamplingMode.None,
                                   SeriesColor = i == 5 ? Colors.SkyBlue : Colors.Gray,
                                   StrokeThickness = 2,
                               });
            }

            XAxis = new NumericAxis
                    {
                        DrawMinorGridLines = false,
                    };
            YAxis = new NumericAxis
                    {
                        DrawMinorGridLines = false,
                    };

            if (IsInDesignModeStatic)
            {
                GraphVisible = true;
                testType = CompressionTestType.CylinderContribution;
                XAxis.VisibleRange = new DoubleRange(0.5, 8.5);
                XAxis.LabelProvider = labelProvider;
                YAxis.AxisTitle = "Deviation (RPM)";
                YAxis.VisibleRange = new DoubleRange(-20, 20);
                YAxis.VisibleRange.GrowBy(0.05, 0.05);
                labelProvider.InjectorLabels = new[] { "1", "3", "7", "2", "6", "5", "4", "8" };
                var series = new XyDataSeries<double, double>();
                series.InsertRange(0,
                                   new double[] { 1, 2, 3, 4, 5, 6, 7, 8 },
                                   new double[] { -20, 20, -20, 20, -20, 20, -20, 20 }
                                  );
                DataSeries[0].DataSeries = series;
                Injectors = new List<InjectorModel>
                            {
                                new InjectorModel(() => true, 0),
                                new InjectorModel(() => true, 1),
                                new InjectorModel(() => true, 2),
                                new InjectorModel(() => true, 3),
                                new InjectorModel(() => true, 4),
                                new InjectorModel(() => true, 5),
                                new InjectorModel(() => true, 6),
                                new InjectorModel(() => true, 7),
                            };
            }
        }

        public ObservableCollection<IRenderableSeries> DataSeries { get; private set; }

        public bool TestStarted
        {
            get { return testStarted; }
            set
            {
                if (Set(ref testStarted, value))
                {
                    DispatcherHelper
                        .CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }

        public string EngineSpeedLabel { get; private set; }

        public bool ResetVisible
        {
            get { return resetVisible; }
            set { Set(ref resetVisible, value); }
        }

        public string EngineSpeedValue
        {
            get { return engineSpeedValue; }
            set { Set(ref engineSpeedValue, value); }
        }

        public ICommand StartCompressionTestCommand
        {
            get
            {
                return
                    startCompressionTestCommand
                    ?? (startCompressionTestCommand =
                         new RelayCommand(OnStart, () => TestAcceptingInput && !TestStarted));
            }
        }

        public ICommand ResetTestCommand
        {
            get
            {
                return resetTestCommand
                    ?? (resetTestCommand =
                         new RelayCommand(OnReset, () => TestAcceptingInput && TestStarted));
            }
        }

        public ILabelProvider FiringOrderXAxisLabelProvider
        {
            get { return labelProvider; }
        }

        public bool GraphVisible
        {
            get { return graphVisible; }
            set
            {
                if (Set(ref graphVisible, value))
                {
                    RaisePropertyChanged(() => CylinderButtonsVisible);
                }
            }
        }

        public bool CountdownTimerVisible
        {
            get { return countdownTimerVisible; }
            set { Set(ref countdownTimerVisible, value); }
        }

        public string CountdownTimerText
        {
            get { return countdownTimerText; }
            set { Set(ref countdownTimerText, value); }
        }

        public IAxis XAxis { get; private set; }

        public IAxis YAxis { get; private set; }

        public bool CylinderButtonsVisible
        {
            get
            {
                return (testType == CompressionTestType.CylinderContribution
                     || testType == CompressionTestType.PaccarCylinderContribution) && GraphVisible;
            }
        }

        public List<InjectorModel> Injectors { get; private set; }

        public override void ParseMessage(string[] fields)
        {
            var command = int.Parse(fields[0]);

            switch (command)
            {
                // Init
                case 201:
                    HandleStartSpecialTestMessage(fields);
                    break;

                // Update
                case 206:
                    // A 206 that answers a ResetValues request only clears the flag and is not
                    // treated as a test update. The flag is cleared on every 206, so only the next
                    // one is skipped.
                    if (!resetButtonClicked) HandleUpdateSuccess(fields);
                    resetButtonClicked = false;
                    break;

                // Failure
                case 217:
                    HandleUpdateFailure(fields);
                    break;

                // QueryCrankshaft
                case 210:
                    Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.QueryStart));
                    break;
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            stopSignal.Set();

            // The worker thread exists only while the countdown is showing or the contribution
            // chart loop has started. Joining otherwise would dereference a thread that was never
            // created.
            if (CountdownTimerVisible || contributionTestStarted) compressionTestThread.Join();

            Module.DatapointReceived -= Module_DatapointReceived;
        }

        protected override void OnQuit()
        {
            // During cylinder compression, quitting stops the countdown thread first and then
            // raises the module abort flag instead of the normal quit.
            if (testType == CompressionTestType.CylinderCompression && compressionThreadRunning)
            {
                stopSignal.Set();
                compressionTestThread.Join();
                Module.SetAbortFlag(true);
            }
            else
            {
                base.OnQuit();
            }

            // save the results
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }
        }

        protected override void OnStart()
        {
            TestStarted = true;
            base.OnStart();
            stopSignal.Reset();
            OnHidePreconditions();

            // Created once per view model, so repeated starts add to the same history entry.
            if (testResult == null) testResult = new VehicleHistoryTestResult(Datapoint.LongDescription);
        }

        private void OnReset()
        {
            resetButtonClicked = true;
            // The trailing '§' field separator is part of the reset request format.
            Module.SendMessageResponse(0, string.Format("{0:d}§", RelativeCompressionTestCommand.ResetValues));
        }

        private void Thread_UpdateChart()
        {
            GraphVisible = true;
            TestAcceptingInput = true;
            DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
            ProgressText = Resources.PressQuitWhenDone;

            do
            {
                UpdateChartValues();
            } while (!stopSignal.WaitOne(125));
        }

        /// <summary>
        /// Maps a cylinder value to a percentage of the mean, capped at 100. For example, with mean
        /// 200, a value of 180 gives (180-200)/200*100+100 = 90. Any value at or above the mean
        /// gives 100. When the mean is 0 the raw difference is used unscaled.
        /// </summary>
        private double CalculateStdDev(double val, double mean)
        {
            var ret = val - mean;
            if (mean != 0) ret /= mean;

            ret = ret * 100 + 100;
            if (ret > 100) ret = 100;

            return ret;
        }

        private void HandleStartSpecialTestMessage(string[] args)
        {
            // 'Init' command.
            var idx = 2;
            var datapointId = uint.Parse(args[idx++]);
            Datapoint = Module.CreateDatapoint(datapointId);
            Datapoint.UpdateDescriptions();

            testType = (CompressionTestType)uint.Parse(args[idx++]);

            if (testType == CompressionTestType.CylinderBalancing)
            {
                // The first value after the test type is parsed but not used. It must still be
                // consumed so that idx points at the category id.
                var unknown = int.Parse(args[idx++]);
                var categoryId = int.Parse(args[idx++]);

                var category = Module.GetCategoryById(categoryId);
                // Skips the category's first datapoint. Only entries described as "Fueling Offset
                // Ratio" are charted, in category order.
                var dps = category.GetDatapoints().Skip(1).ToList();
                cylinderDatapoints.AddRange(dps.Where(dp => dp.LongDescription.StartsWith("Fueling Offset Ratio")).ToList());
                // Balancing always labels six positions "1" to "6", whatever the number of
                // matching datapoints.
                UpdateGraphAttributes(testType, cylinderDatapoints.Count, "1-2-3-4-5-6");
                ResetVisible = false;
                GraphVisible = true;
            }
            else
            {
                var datapointsText = args[idx++];
                var datapoints = datapointsText.Split(';');
                foreach (var str in datapoints)
                {
                    uint id;
                    // Every cylinder id must parse. One bad entry aborts the init with an
                    // ArgumentException.
                    if (!uint.TryParse(str, out id)) throw new ArgumentException(Resources.FailedToParse + " " + str);
                    var cylDatapoint = Module.CreateDatapoint(id);
                    cylDatapoint.UpdateDescriptions();
                    cylinderDatapoints.Add(cylDatapoint);
                }

                if (testType == CompressionTestType.PaccarCylinderContribution)
                {
                    injectorStatusDatapoint = Module.CreateDatapoint(uint.Parse(args[idx++]));
                    injectorStatusDatapoint.UpdateEnumerations();
                    DatapointsSubscribed.AddRange(cylinderDatapoints);
                    DatapointsSubscribed.Add(injectorStatusDatapoint);
                }

                engineRpmDatapoint = Module.GetDatapoint(BcmUdi.EngineRpm);

                if (engineRpmDatapoint != null)
                {
                    if (!engineRpmDatapoint.Subscribed) engineRpmDatapoint.Subscribe();
                    DatapointsSubscribed.Add(engineRpmDatapoint);
                }

                // 1-8-4-3-6-5-7-2
                var firingOrder = args[idx++];

                UpdateGraphAttributes(testType, cylinderDatapoints.Count, firingOrder);
                // Holds cylinder numbers by firing position. Index i is the i-th injector button
                // and chart point. For example, with "1-8-4-3", index 1 is cylinder 8.
                cylindersInFiringOrder = firingOrder.Split('-').Select(str => int.Parse(str)).ToArray();
                RaisePropertyChanged(() => CylinderButtonsVisible);
            }

            Module.DatapointReceived += Module_DatapointReceived;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // If we were subscribed to injector status to start, go through logic of handling that.
            if (testType == CompressionTestType.PaccarCylinderContribution && injectorStatusDatapoint != null
             && e.Datapoint.Id == injectorStatusDatapoint.Id && contributionTestStarted)
            {
                int enumInt;

                ProgressText = BaseResources.TestStatus + ": " + e.Datapoint.ValueWithUnit;
                e.Datapoint.UpdateAttributes(DatapointAttributes.Value, UnitType.Default);
                // The raw value is read as hexadecimal with commas removed and then matched to an
                // enumeration value.
                if (int.TryParse(e.Datapoint.RawValue?.Replace(",", string.Empty),
                                 NumberStyles.HexNumber,
                                 null,
                                 out enumInt))
                {
                    var dpEnum = injectorStatusDatapoint.Enumerations.FirstOrDefault(en => en.Value == enumInt);

                    // Status values 1 or 2 mark the requested cylinder as cut. Any other known
                    // status shows all injectors enabled.
                    if (dpEnum != null && (dpEnum.Value == 1 || dpEnum.Value == 2))
                    {
                        SetCutCylinder(cylinderToCut);
                    }
                    else
                    {
                        SetCutCylinder();
                    }
                }
            }
        }

        private void UpdateGraphAttributes(CompressionTestType compressionTestType, int numCylinders, string firingOrder)
        {
            // This switches on the field testType, not the parameter. Callers assign the field
            // first.
            switch (testType)
            {
                case CompressionTestType.RelativeCompression:
                case CompressionTestType.CylinderCompression:
                    YAxis.AxisTitle = Resources.PowerOutputPercent;
                    YAxis.VisibleRange = new DoubleRange(60, 101);
                    EngineSpeedLabel = Resources.AverageCrankingEngSpeed;
                    break;

                case CompressionTestType.CylinderContribution:
                    Injectors = new List<InjectorModel>();
                    for (int i = 0; i < numCylinders; i++)
                    {
                        var injector = new InjectorModel(() => TestAcceptingInput && StartTestEnabled, i);
                        injector.InjectorCutRequested += InjectorModel_InjectorCutRequested;
                        Injectors.Add(injector);
                    }

                    RaisePropertyChanged("Injectors");

                    YAxis.AxisTitle = Resources.DeviationRpm;
                    YAxis.VisibleRange = new DoubleRange(-50, 20);
                    EngineSpeedLabel = Resources.EngineSpeed;
                    StartTestEnabled = true;
                    break;

                case CompressionTestType.PaccarCylinderContribution:
                    Injectors = new List<InjectorModel>();
                    EngineSpeedLabel = Resources.EngineSpeed;
                    for (int i = 0; i < numCylinders; i++)
                    {
                        var injector = new InjectorModel(() => TestAcceptingInput && StartTestEnabled, i);
                        injector.InjectorCutRequested += InjectorModel_InjectorCutRequested;
                        Injectors.Add(injector);
                    }

                    RaisePropertyChanged("Injectors");

                    YAxis.AxisTitle = Resources.DeviationRpm;
                    YAxis.VisibleRange = new DoubleRange(-20, 10);
                    break;

                case CompressionTestType.CylinderBalancing:
                    EngineSpeedLabel = Resources.EngineSpeed;
                    YAxis.AxisTitle = "%";
                    YAxis.VisibleRange = new DoubleRange(-100, 100);
                    break;
            }

            labelProvider.InjectorLabels = firingOrder.Split('-');
            XAxis.LabelProvider = labelProvider;
            RaisePropertyChanged("XAxis");

            // Pads the Y range by 5% at each end so extreme points are not drawn on the border.
            if (YAxis.VisibleRange != null) YAxis.VisibleRange.GrowBy(0.05, 0.05);
            RaisePropertyChanged("YAxis");
            RaisePropertyChanged("EngineSpeedLabel");
        }

        private void ShowTorronixCompressionTestResults()
        {
            stopSignal.Set();
            compressionTestThread.Join();

            GraphVisible = true;
            CountdownTimerVisible = false;
            ProgressText = BaseResources.TestCompleted;
            QuitTestEnabled = true;
            StartTestEnabled = true;
            UpdateChartValues();
        }

        private void RequestEnableAll()
        {
            cylinderToCut = -1;
            // Sending the cancel command with no cylinder field asks the module to enable all
            // injectors.
            Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.RequestCancel));
        }

        private void RequestCutInjector(int injectorNum)
        {
            cylinderToCut = injectorNum;
            Module.SendMessageResponse(0, string.Format("{0:d}§{1:d}",
                TestCommand.RequestCancel,
                cylindersInFiringOrder[injectorNum] - 1));
        }

        private void InjectorModel_InjectorCutRequested(object sender, int index)
        {
            // Injector buttons stay disabled until the module answers with 206 or 217, which sets
            // TestAcceptingInput back to true.
            TestAcceptingInput = false;

            if (Injectors[index].InjectorCut)
            {
                // Requesting to enable
                RequestEnableAll();
            }
            else
            {
                // Requesting to Cut
                RequestCutInjector(index);
            }
        }

        private void UpdateChartValues()
        {
            cylinderDatapoints.ForEach(dp => dp.UpdateAttributes(DatapointAttributes.Value));

            // Skips the whole update unless every cylinder value is valid and parses. A partial
            // set would misplace points against the firing-order labels.
            if (!cylinderDatapoints.All(dp => dp.IsValidValue)) return;

            var doubles = new List<double>();
            foreach (var datapoint in cylinderDatapoints)
            {
                double tmp;
                if (double.TryParse(datapoint.Value, out tmp)) doubles.Add(tmp);
            }

            if (doubles.Count != cylinderDatapoints.Count) return;
            var newValues = new List<double>(doubles);
            if (testType == CompressionTestType.RelativeCompression)
            {
                var meanValue = doubles.Average();
                newValues = doubles.Select(val => CalculateStdDev(val, meanValue)).ToList();
            }

            if (engineRpmDatapoint != null) engineRpmDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);

            var xyDataSeries = new XyDataSeries<double, double>();

            // The level for the two end points is the mean of the first and last cylinder only,
            // not of all cylinders. For example, values 90, 100 and 80 give 85.
            var averageValue = new double[] {newValues.First(), newValues.Last()}.Average();

            // Extra points at x=0.5 and x=count+0.5 pad the line out to the axis edges. The label
            // provider returns an empty string for them because they fall outside the firing-order
            // label range.
            xyDataSeries.Append(0.5, averageValue);
            for (var i = 0; i < newValues.Count; i++)
            {
                xyDataSeries.Append(i + 1, newValues[i]);
            }

            xyDataSeries.Append(newValues.Count + 0.5, averageValue);

            AppendDataSeries(xyDataSeries);

            if (engineRpmDatapoint != null) EngineSpeedValue = engineRpmDatapoint.ValueWithUnit;
        }

        /// <summary>
        /// Keeps a six-deep trail. Series 0 to 4 take the data of the next newer series, and series
        /// 5, drawn in sky blue, gets the newest data. This must run on the UI thread because the
        /// series are bound to the chart.
        /// </summary>
        private void AppendDataSeries(IXyDataSeries<double, double> newData)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                for (var i = 0; i < 5; i++)
                {
                    DataSeries[i].DataSeries = DataSeries[i + 1].DataSeries;
                }

                DataSeries[5].DataSeries = newData;
                RaisePropertyChanged("DataSeries");
            });
        }

        private void HandleUpdateFailure(string[] args)
        {
            if (testType == CompressionTestType.CylinderCompression)
            {
                if (compressionThreadRunning)
                {
                    stopSignal.Set();
                    compressionTestThread.Join();
                }

                CountdownTimerVisible = false;
                testResultsDescription += BaseResources.TestFailed + System.Environment.NewLine;
            }

            if (testType == CompressionTestType.CylinderContribution && contributionTestStarted)
            {
                TestAcceptingInput = true;
                // cylinderToCut is -1 when the failed request was enable-all. Otherwise it selects
                // the firing-order cylinder named in the message. It is reset afterwards so a
                // later reply is not attributed to it.
                ProgressText = cylinderToCut != -1
                             ? string.Format("{0} {1}.",
                                             Resources.FailedDisableInjector,
                                             cylindersInFiringOrder[cylinderToCut])
                             : Resources.FailedEnableAllInjectors;
                cylinderToCut = -1;
                testResultsDescription += ProgressText + Environment.NewLine;
                // Failures of a running contribution test are only reported. The test continues
                // instead of quitting.
                return;
            }
            else if (testType == CompressionTestType.RelativeCompression)
            {
                Messenger.Default.Send(new DialogMessage(Resources.FailedDisableFueling, null));
                testResultsDescription += Resources.FailedDisableFueling + Environment.NewLine;
            }
            else
            {
                Messenger.Default.Send(new DialogMessage(Resources.FailedQueryCrankshaft, null));
                testResultsDescription += Resources.FailedQueryCrankshaft + Environment.NewLine;
            }
            
            OnQuit();
        }

        /// <summary>
        /// Marks at most one injector as cut. The default of -1 marks none.
        /// </summary>
        private void SetCutCylinder(int cylinder = -1)
        {
            for (int i = 0; i < Injectors.Count; i++)
            {
                Injectors[i].InjectorCut = i == cylinder;
            }
        }

        private void HandleUpdateSuccess(string[] args)
        {
            TestAcceptingInput = true;

            switch (testType)
            {
                case CompressionTestType.RelativeCompression:
                    compressionTestThread = new Thread(Thread_PerformCountdown);
                    compressionTestThread.Start();
                    break;

                case CompressionTestType.CylinderCompression:
                    // The first 206 starts the countdown and the enable-all request that begins
                    // cranking. The next 206, received while the countdown thread is still
                    // waiting, shows the results.
                    if (!compressionThreadRunning)
                    {
                        compressionTestThread = new Thread(Thread_PerformCountdown);
                        compressionTestThread.Start();

                        // Enable all will start the test
                        string response = string.Format("{0:d}", TestCommand.RequestCancel);

                        Module.SendMessageResponse(0, response);

                    }
                    else
                    {
                        ShowTorronixCompressionTestResults();
                    }
                    break;

                case CompressionTestType.CylinderContribution:
                case CompressionTestType.CylinderBalancing:
                case CompressionTestType.PaccarCylinderContribution:
                    if (!contributionTestStarted)
                    {
                        compressionTestThread = new Thread(Thread_UpdateChart);
                        compressionTestThread.Start();
                        contributionTestStarted = true;
                        if (testType == CompressionTestType.CylinderBalancing) ResetVisible = true;
                    }
                    else if (testType == CompressionTestType.CylinderContribution)
                    {
                        // The message shows the cylinder number from the firing order and the
                        // 1-based position of the button that was pressed.
                        ProgressText = cylinderToCut != -1
                            ? $"{Resources.DisabledInjector} {cylindersInFiringOrder[cylinderToCut]} {Resources.SlashCylinder} {cylinderToCut + 1}."
                            : Resources.EnabledAllInjectors;
                        SetCutCylinder(cylinderToCut);
                        cylinderToCut = -1;
                        testResultsDescription += ProgressText + Environment.NewLine;
                    }
                    else if (testType == CompressionTestType.CylinderBalancing)
                    {
                        // A 206 after the balancing chart has started ends the session so it can
                        // be started again. contributionTestStarted is false again while the chart
                        // thread keeps running until stopSignal is set.
                        StartTestEnabled = true;
                        contributionTestStarted = false;
                        TestStarted = false;
                    }
                    else if (testType == CompressionTestType.PaccarCylinderContribution)
                    {
                        StartTestEnabled = true;
                        // For Paccar contribution a single cut is reported through the injector
                        // status datapoint. Only the enable-all result is reported here.
                        if (cylinderToCut == -1)
                        {
                            ProgressText = Resources.EnabledAllInjectors;
                            testResultsDescription += ProgressText + Environment.NewLine;
                        }
                    }

                    break;
            }
        }

        private void UpdateEngineCrankingStatus(ref bool isEngineCranking)
        {
            if (engineRpmDatapoint != null)
            {
                engineRpmDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);

                double engineRpm;
                // A reading that is missing or fails to parse counts as not cranking. This resets
                // the countdown.
                if (engineRpmDatapoint.IsValidValue && double.TryParse(engineRpmDatapoint.Value, out engineRpm))
                    isEngineCranking = engineRpm != 0;
                else
                    isEngineCranking = false;
            }
        }

        /// <summary>
        /// Runs on a worker thread. The countdown only runs while the engine RPM reads non-zero. If
        /// cranking stops, the stopwatch resets, so the user must crank for 10 s without a break.
        /// When no engine RPM datapoint exists, isCranking stays false and the loop exits only on
        /// stopSignal.
        /// </summary>
        private void Thread_PerformCountdown()
        {
            var rpmHistory = new List<int>();
            compressionThreadRunning = true;
            ProgressText = Resources.CrankEngineUntilZero;
            CountdownTimerVisible = true;
            GraphVisible = false;
            var maxDurationMs = 10000;
            long msRemaining;
            var stopWatch = new Stopwatch();
            var isCranking = false;
            UpdateEngineCrankingStatus(ref isCranking);

            do
            {
                // The stopwatch sits at zero until cranking is seen, so the display holds at 10.00
                // sec until then.
                msRemaining = maxDurationMs - stopWatch.ElapsedMilliseconds;
                CountdownTimerText = string.Format("{0:N} sec", msRemaining / 1000.0);

                UpdateEngineCrankingStatus(ref isCranking);

                double rpmDouble;
                if (engineRpmDatapoint != null && engineRpmDatapoint.IsValidValue && isCranking
                 && double.TryParse(engineRpmDatapoint.Value, out rpmDouble)) rpmHistory.Add((int)rpmDouble);
                
                if (!isCranking)
                {
                    if (stopWatch.IsRunning) stopWatch.Reset();
                }
                else
                {
                    if (!stopWatch.IsRunning) stopWatch.Start();
                }
            } while (msRemaining > 0 && !stopSignal.WaitOne(10));

            if (msRemaining <= 0)
            {
                if (testType == CompressionTestType.CylinderCompression)
                {
                    CountdownTimerText = BaseResources.Zero_Zero_Seconds;
                    ProgressText = BaseResources.WaitingForResults;
                    QuitTestEnabled = false;
                    // For cylinder compression the thread blocks here until stopSignal is set.
                    // That happens in ShowTorronixCompressionTestResults, HandleUpdateFailure, OnQuit
                    // or Cleanup once the module reports a result, so the thread stays alive and
                    // compressionThreadRunning stays true until then.
                    stopSignal.WaitOne();
                }
                else
                {
                    ProgressText = BaseResources.TestCompleted;
                    CountdownTimerVisible = false;
                    GraphVisible = true;
                    UpdateChartValues();
                    // Average of the RPM samples taken while cranking, truncated to an int. For
                    // example, 180, 185 and 190 give "185" plus the unit.
                    if (rpmHistory.Any())
                        EngineSpeedValue = ((int)rpmHistory.Average()).ToString() + " " + engineRpmDatapoint.Units;
                    testResultsDescription += ProgressText + Environment.NewLine;
                }
            }

            // Cleared only after the wait above ends. HandleUpdateSuccess uses this flag to tell
            // the first 206 message, which starts the countdown, from the second, which shows the
            // results.
            compressionThreadRunning = false;
        }
    }
}
