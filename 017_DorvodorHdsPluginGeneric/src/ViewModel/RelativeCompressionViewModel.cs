/*
 * Runs a per-cylinder engine test driven by numbered messages from the host: a start message picks
 * the test type and the cylinder datapoints, and later success or failure messages move the test
 * forward. There are two worker threads, and both stop on one shared signal. A countdown thread
 * times 10 seconds of continuous cranking and averages engine speed. A chart thread redraws
 * per-cylinder values every 125 ms into a six-deep trail of line series, and the newest line is
 * drawn in sky blue. Injector buttons send cut or enable-all requests, and the host's reply marks
 * which injector is cut. Progress lines collect in a description that is saved with the test
 * result on quit.
 */
namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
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
    using SciChart.Charting.Model.DataSeries;
    using SciChart.Charting.Visuals.Axes;
    using SciChart.Charting.Visuals.Axes.LabelProviders;
    using SciChart.Charting.Visuals.RenderableSeries;
    using SciChart.Data.Model;
    using SciChart.Data.Numerics;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

    /// <summary>
    /// Logic for the RelativeCompression
    /// </summary>
    public class RelativeCompressionViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Set once the first success message has started the chart thread; later success messages
        /// then count as replies to injector requests instead of starting another thread.
        /// </summary>
        private bool contributionTestStarted = false;

        /// <summary>
        /// Chosen by the start message; it selects the axis setup, the message handling in every
        /// handler and whether values are turned into percentages.
        /// </summary>
        private CompressionTestType testType;

        /// <summary>
        /// Values charted left to right at x = 1, 2, …, in the order the start message listed them.
        /// </summary>
        private List<IXvdsDatapoint> cylinderDatapoints = new List<IXvdsDatapoint>();

        private IXvdsDatapoint engineRpmDatapoint;

        private Thread compressionTestThread;

        /// <summary>
        /// Shared by the countdown and chart threads. Setting it ends both loops and releases the
        /// countdown thread's final wait. OnStart resets it so a new thread does not exit at once.
        /// </summary>
        private ManualResetEvent stopSignal = new ManualResetEvent(false);

        /// <summary>
        /// Zero-based injector button index for a pending cut request, or -1 when none is pending
        /// or the request was enable-all; it is read when the host replies and then cleared.
        /// </summary>
        private int cylinderToCut = -1;

        /// <summary>
        /// Only created for the PaccarCylinderContribution type; its enumerated value tells which
        /// state the host reports for the injector cut.
        /// </summary>
        private IXvdsDatapoint injectorStatusDatapoint;

        private string engineSpeedValue = string.Empty;

        private bool countdownTimerVisible = false;

        private bool graphVisible = false;

        private bool testStarted = false;

        private bool resetVisible = false;

        private RelativeCompressionNumericLabelProvider labelProvider = new RelativeCompressionNumericLabelProvider();

        private string countdownTimerText;

        private string testResultsDescription;

        /// <summary>
        /// Cylinder numbers parsed from the firing-order string, indexed by button position; for
        /// example "1-5-3-6-2-4" gives button 1 the cylinder number 5.
        /// </summary>
        private int[] cylindersInFiringOrder;

        private ICommand startCompressionTestCommand;

        /// <summary>
        /// Command to reset
        /// </summary>
        private ICommand resetTestCommand;

        /// <summary>
        /// True from the first line of the countdown thread to its last, so callers know whether a
        /// Join is needed before stopping.
        /// </summary>
        private bool compressionThreadRunning;

        /// <summary>
        /// Makes ParseMessage skip exactly one following success message, which is the host's reply
        /// to a reset request.
        /// </summary>
        private bool resetButtonClicked;

        /// <summary>
        /// Created once by the first OnStart and stored on quit; later starts reuse it, so the
        /// description keeps growing across restarts.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        public RelativeCompressionViewModel()
        {
            // The six series form a history trail: AppendDataSeries moves each sample one slot
            // toward index 0, so the five gray lines are older samples and the sky-blue last one
            // is the newest.
            this.ProgressText = BaseResources.PressStartToBegin;

            this.DataSeries = new ObservableCollection<IRenderableSeries>();
            for (int i = 0; i < 6; i++)
            {
                this.DataSeries.Add(new FastLineRenderableSeries
                {
                    AntiAliasing = true,
                    ResamplingMode = ResamplingMode.None,
                    Stroke = i == 5 ? System.Windows.Media.Colors.SkyBlue : System.Windows.Media.Colors.Gray,
                    StrokeThickness = 2,
                });
            }

            this.XAxis = new NumericAxis { DrawMinorGridLines = false };
            this.YAxis = new NumericAxis { DrawMinorGridLines = false };

            // Sample data for the designer only: a contribution layout with eight alternating bars
            // and always-enabled injector buttons.
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic == true)
            {
                this.GraphVisible = true;
                this.testType = CompressionTestType.CylinderContribution;
                this.XAxis.VisibleRange = new DoubleRange(0.5, 8.5);
                this.XAxis.LabelProvider = this.labelProvider;
                this.YAxis.AxisTitle = "Deviation (RPM)";
                this.YAxis.VisibleRange = new DoubleRange(-20, 20);
                this.YAxis.VisibleRange.GrowBy(0.05, 0.05);
                this.labelProvider.InjectorLabels = new string[] { "1", "3", "7", "2", "6", "5", "4", "8" };

                var data = new XyDataSeries<double, double>();
                data.InsertRange(0, new double[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new double[] { -20, 20, -20, 20, -20, 20, -20, 20 });
                this.DataSeries[0].DataSeries = data;
                this.Injectors = new List<InjectorModel>(
                    new[]
                    {
                        new InjectorModel (() => { return true; }, 0),
                        new InjectorModel (() => { return true; }, 1),
                        new InjectorModel (() => { return true; }, 2),
                        new InjectorModel (() => { return true; }, 3),
                        new InjectorModel (() => { return true; }, 4),
                        new InjectorModel (() => { return true; }, 5),
                        new InjectorModel (() => { return true; }, 6),
                        new InjectorModel (() => { return true; }, 7),
                    });
            }
        }

        /// <summary>
        /// The data of the chart
        /// </summary>
        public ObservableCollection<IRenderableSeries> DataSeries
        {
            get;
            private set;
        }

        public bool TestStarted
        {
            get
            {
                return this.testStarted;
            }

            set
            {
                // Set only reports a real change; requery is then forced on the UI thread so Start
                // and Reset update their enabled state right away.
                if (this.Set(ref this.testStarted, value))
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }

        public string EngineSpeedLabel
        {
            get;
            private set;
        }

        public bool ResetVisible
        {
            get
            {
                return this.resetVisible;
            }

            set
            {
                this.Set(ref this.resetVisible, value, nameof(this.ResetVisible));
            }
        }

        public string EngineSpeedValue
        {
            get
            {
                return this.engineSpeedValue;
            }

            set
            {
                this.Set(ref this.engineSpeedValue, value, nameof(this.EngineSpeedValue));
            }
        }

        /// <summary>
        /// Gets the command that starts the compression test
        /// </summary>
        public ICommand StartCompressionTestCommand
        {
            get
            {
                // Built once on first read. Start is allowed only while input is accepted and no
                // test is running, which makes it the opposite of Reset.
                return this.startCompressionTestCommand ?? (this.startCompressionTestCommand = new RelayCommand(
                    this.OnStart,
                    () => this.TestAcceptingInput && !this.TestStarted,
                    false));
            }
        }

        /// <summary>
        /// Gets the command to reset values
        /// </summary>
        public ICommand ResetTestCommand
        {
            get
            {
                return this.resetTestCommand ?? (this.resetTestCommand = new RelayCommand(
                    this.OnReset,
                    () => this.TestAcceptingInput && this.TestStarted,
                    false));
            }
        }

        /// <summary>
        /// The same provider instance the x-axis gets in UpdateGraphAttributes, so changing its
        /// labels affects both.
        /// </summary>
        public ILabelProvider FiringOrderXAxisLabelProvider
        {
            get
            {
                return this.labelProvider;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the graph should be visible
        /// </summary>
        public bool GraphVisible
        {
            get
            {
                return this.graphVisible;
            }

            set
            {
                // CylinderButtonsVisible depends on GraphVisible, so its change notice has to be
                // raised here; nothing else raises it when the graph is shown.
                if (this.Set(ref this.graphVisible, value, nameof(this.GraphVisible)))
                {
                    this.RaisePropertyChanged(() => this.CylinderButtonsVisible);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the timer is visible
        /// </summary>
        public bool CountdownTimerVisible
        {
            get
            {
                return this.countdownTimerVisible;
            }

            set
            {
                this.Set(ref this.countdownTimerVisible, value, nameof(this.CountdownTimerVisible));
            }
        }

        /// <summary>
        /// Gets or sets the text for the countdown timer
        /// </summary>
        public string CountdownTimerText
        {
            get
            {
                return this.countdownTimerText;
            }

            set
            {
                this.Set(ref this.countdownTimerText, value, nameof(this.CountdownTimerText));
            }
        }

        /// <summary>
        /// Gets the x-axis 
        /// </summary>
        public IAxis XAxis
        {
            get; private set;
        }

        /// <summary>
        /// Gets the y-axis
        /// </summary>
        public IAxis YAxis
        {
            get; private set;
        }

        /// <summary>
        /// Gets whether the buttons to cut the cylinders should be visible
        /// </summary>
        public bool CylinderButtonsVisible
        {
            get
            {
                // Only the CylinderContribution type shows the buttons, even though other types
                // also build Injectors.
                return this.testType == CompressionTestType.CylinderContribution && this.GraphVisible;
            }
        }

        public List<InjectorModel> Injectors
        {
            get;
            private set;
        }

        /// <summary>
        /// Parses the message
        /// </summary>
        /// <param name="fields">fields from the message</param>
        public override void ParseMessage(string[] fields)
        {
            // fields[0] is the numeric message command; int.Parse throws if it is not numeric, and
            // unknown numbers are ignored.
            int messageCommand = int.Parse(fields[0]);

            switch (messageCommand)
            {
                case 201:
                    this.HandleStartSpecialTestMessage(fields);
                    break;

                // A 206 that follows a reset request is swallowed, and the flag is cleared after
                // every 206, so at most one reply is skipped.
                case 206:
                    if (!this.resetButtonClicked)
                    {
                        this.HandleUpdateSuccess(fields);
                    }
                    this.resetButtonClicked = false;
                    break;

                case 217:
                    this.HandleUpdateFailure(fields);
                    break;

                // Answers with the end-special-test command and changes no local state.
                case 210:
                    this.Module.SendMessageResponse((short)ResultCode.Successful, string.Format("{0:d}", TestCommand.EndTest));
                    break;
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // Setting the signal before joining lets either worker loop leave its wait; the join
            // only happens when a countdown or chart thread has been started.
            this.stopSignal.Set();
            if (this.CountdownTimerVisible || this.contributionTestStarted)
            {
                this.compressionTestThread.Join();
            }

            // Unsubscribing here pairs with the subscription made at the end of
            // HandleStartSpecialTestMessage.
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
        }

        protected override void OnQuit()
        {
            // While the crank countdown of the CylinderCompression type is running, quitting stops
            // that thread and sets the module's abort flag instead of doing the base quit.
            if (this.testType == CompressionTestType.CylinderCompression && this.compressionThreadRunning)
            {
                this.stopSignal.Set();
                this.compressionTestThread.Join();
                this.Module.SetAbortFlag(true);
            }
            else
            {
                base.OnQuit();
            }
            // The result only exists if Start was pressed at least once; the accumulated progress
            // lines become its description before it is stored.
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultsDescription;
                var testHistoryStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                testHistoryStorage.AddTestResult(this.testResult);
            }
        }

        protected override void OnStart()
        {
            // Set before base.OnStart so the Start command is disabled before any host reply can
            // arrive.
            this.TestStarted = true;
            base.OnStart();

            // The signal has to be clear again before a success message starts a worker thread, or
            // that thread's first wait would return at once.
            this.stopSignal.Reset();
            base.OnHidePreconditions();
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }
        }

        private void OnReset()
        {
            // Flag first, so the host's success reply to the reset is not taken for a test update.
            this.resetButtonClicked = true;
            this.Module.SendMessageResponse((short)ResultCode.Successful, string.Format("{0:d}§", Entities.RelativeCompressionTestCommand.ResetValues));
        }

        private void Thread_UpdateChart()
        {
            // Runs on the chart thread: it shows the graph, lets the user act and then samples
            // until stopped.
            this.GraphVisible = true;
            this.TestAcceptingInput = true;

            DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
            this.ProgressText = Resources.PressQuitWhenDone;

            // The do-while draws one frame right away and then one about every 125 ms until
            // stopSignal is set.
            do
            {
                this.UpdateChartValues();
            }
            while (!this.stopSignal.WaitOne(125));
        }

        /// <summary>
        /// Gives the value as a percentage of the mean, capped at 100: val 90 with mean 100 gives
        /// (−10/100)·100+100 = 90, and val 110 gives 110, capped to 100. With a mean of 0 no
        /// division happens, so val 0 gives 100.
        /// </summary>
        private double CalculateStdDev(double val, double mean)
        {
            double ret = val - mean;
            if (mean != 0)
            {
                ret /= mean;
            }
            ret = (ret * 100) + 100;
            if (ret > 100)
            {
                ret = 100;
            }

            return ret;
        }

        private void HandleStartSpecialTestMessage(string[] args)
        {
            // Field layout: [0] command, [1] unused here, [2] engine-speed datapoint id, [3] test
            // type, then fields that depend on the type, read in order through i.
            int i = 2;
            uint engineRpmId = uint.Parse(args[i++]);
            this.Datapoint = this.Module.CreateDatapoint(engineRpmId);
            this.Datapoint.UpdateDescriptions();
            this.testType = (CompressionTestType)uint.Parse(args[i++]);
            if (this.testType == CompressionTestType.CylinderBalancing)
            {
                // Field [4] is parsed but its value is dropped; field [5] is the category whose
                // datapoints supply the values.
                int.Parse(args[i++]);
                int categoryId = int.Parse(args[i++]);
                var category = this.Module.GetCategoryById(categoryId);
                // The first datapoint in the category is skipped, and only datapoints whose long
                // description starts with the fueling-offset text are kept; the labels are fixed
                // to six cylinders.
                var categoryDatapoints = category.GetDatapoints().Skip(1).ToList();
                this.cylinderDatapoints.AddRange(
                    categoryDatapoints.Where(dp => dp.LongDescription.StartsWith("Fueling Offset Ratio")).ToList());
                this.UpdateGraphAttributes(this.testType, this.cylinderDatapoints.Count, "1-2-3-4-5-6");
                this.engineRpmDatapoint = this.Module.GetDatapoint(Udi.EngineSpeed);
                // The engine-speed datapoint is optional; when the module has none, no speed is
                // shown and no cranking is ever detected.
                if (this.engineRpmDatapoint != null)
                {
                    if (!this.engineRpmDatapoint.Subscribed)
                    {
                        this.engineRpmDatapoint.Subscribe();
                    }

                    this.DatapointsSubscribed.Add(this.engineRpmDatapoint);
                }

                this.ResetVisible = false;
                this.GraphVisible = true;
            }
            else if (this.testType == CompressionTestType.FordMisfire)
            {
                // Field [4] is a semicolon-separated list of datapoint ids; any id that is not a
                // valid uint stops the setup with an ArgumentException.
                foreach (string idStr in args[i++].Split(';'))
                {
                    uint id;
                    if (!uint.TryParse(idStr, out id))
                    {
                        throw new ArgumentException(Resources.FailedToParse + " " + idStr);
                    }

                    IXvdsDatapoint dp = this.Module.CreateDatapoint(id);
                    dp.UpdateDescriptions();
                    this.cylinderDatapoints.Add(dp);
                }

                this.DatapointsSubscribed.AddRange(this.cylinderDatapoints);
                this.engineRpmDatapoint = this.Module.GetDatapoint(Udi.EngineSpeed);
                if (this.engineRpmDatapoint != null)
                {
                    if (!this.engineRpmDatapoint.Subscribed)
                    {
                        this.engineRpmDatapoint.Subscribe();
                    }

                    this.DatapointsSubscribed.Add(this.engineRpmDatapoint);
                }

                // Field [5] is the firing order, despite the variable name, and field [6] is the
                // datapoint id passed to PopulateAssociatedParameters.
                string units = args[i++];
                int engineDatapointId = int.Parse(args[i++]);
                this.PopulateAssociatedParameters(engineDatapointId);
                this.UpdateGraphAttributes(this.testType, this.cylinderDatapoints.Count, units);
                this.cylindersInFiringOrder = units.Split('-').Select(str => int.Parse(str)).ToArray();
                this.RaisePropertyChanged(() => this.CylinderButtonsVisible);
            }
            else
            {
                // Field [4] is the id list, the same as above. Only the PaccarCylinderContribution
                // type reads field [5] as the injector-status id, which moves the firing order to
                // the next field.
                foreach (string idStr in args[i++].Split(';'))
                {
                    uint id;
                    if (!uint.TryParse(idStr, out id))
                    {
                        throw new ArgumentException(Resources.FailedToParse + " " + idStr);
                    }

                    IXvdsDatapoint dp = this.Module.CreateDatapoint(id);
                    dp.UpdateDescriptions();
                    this.cylinderDatapoints.Add(dp);
                }
                // Only this type adds its cylinder datapoints to DatapointsSubscribed; the other
                // types in this branch leave them out.
                if (this.testType == CompressionTestType.PaccarCylinderContribution)
                {
                    this.injectorStatusDatapoint = this.Module.CreateDatapoint(uint.Parse(args[i++]));
                    this.injectorStatusDatapoint.UpdateEnumerations();
                    this.DatapointsSubscribed.AddRange(this.cylinderDatapoints);
                    this.DatapointsSubscribed.Add(this.injectorStatusDatapoint);
                }
                this.engineRpmDatapoint = this.Module.GetDatapoint(Udi.EngineSpeed);
                if (this.engineRpmDatapoint != null)
                {
                    if (!this.engineRpmDatapoint.Subscribed)
                    {
                        this.engineRpmDatapoint.Subscribe();
                    }

                    this.DatapointsSubscribed.Add(this.engineRpmDatapoint);
                }

                string units = args[i++];
                this.UpdateGraphAttributes(this.testType, this.cylinderDatapoints.Count, units);
                // Each dash-separated part must be an integer or int.Parse throws; the count
                // should match the number of datapoints, because button index i looks up entry i.
                this.cylindersInFiringOrder = units.Split('-').Select(str => int.Parse(str)).ToArray();
                this.RaisePropertyChanged(() => this.CylinderButtonsVisible);
            }
            // The event is hooked only once setup has worked; an exception above leaves it
            // unhooked.
            this.Module.DatapointReceived += this.Module_DatapointReceived;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Status updates are handled only for the PaccarCylinderContribution type, only for
            // the injector-status datapoint and only after the chart thread has started.
            if (this.testType == CompressionTestType.PaccarCylinderContribution && this.injectorStatusDatapoint != null && e.Datapoint.Id == this.injectorStatusDatapoint.Id && this.contributionTestStarted)
            {
                this.ProgressText = BaseResources.TestStatus + ": " + e.Datapoint.ValueWithUnit;
                e.Datapoint.UpdateAttributes(DatapointAttributes.Value, UnitType.English);
                int enumValue;
                // The raw value has its commas removed and is read as hex; for example "0,2"
                // becomes "02", which is 2. If parsing fails, the cut markers stay as they were.
                if (int.TryParse(e.Datapoint.RawValue?.Replace(",", string.Empty), System.Globalization.NumberStyles.HexNumber, null, out enumValue))
                {
                    DatapointEnum dpe = this.injectorStatusDatapoint.Enumerations.FirstOrDefault(en => en.Value == enumValue);
                    // Enumeration values 1 and 2 mark the pending cylinderToCut as cut; any other
                    // known or unknown value clears every marker.
                    if (dpe != default(DatapointEnum) && (dpe.Value == 1 || dpe.Value == 2))
                    {
                        this.SetCutCylinder(cylinderToCut);
                    }
                    else
                    {
                        this.SetCutCylinder(-1);
                    }
                }

            }
        }

        private void UpdateGraphAttributes(CompressionTestType compressionTestType, int numCylinders, string firingOrder)
        {
            // Called once from the start message. Each type sets its y-axis title, its range and
            // the engine-speed label; the three contribution-style types also build one injector
            // button per cylinder, each wired to InjectorModel_InjectorCutRequested.
            switch (this.testType)
            {
                case CompressionTestType.RelativeCompression:
                case CompressionTestType.CylinderCompression:
                    this.YAxis.AxisTitle = Resources.PowerOutputPercent;
                    this.YAxis.VisibleRange = new DoubleRange(60, 101);
                    this.EngineSpeedLabel = Resources.AverageCrankingEngSpeed;
                    break;

                case CompressionTestType.CylinderContribution:
                    this.Injectors = new List<InjectorModel>();
                    for (int i = 0; i < numCylinders; i++)
                    {
                        // The button's enabled check is evaluated later, so it follows
                        // TestAcceptingInput and StartTestEnabled as they change.
                        var injectorModel = new InjectorModel(() => { return this.TestAcceptingInput && this.StartTestEnabled; }, i);
                        injectorModel.InjectorCutRequested += this.InjectorModel_InjectorCutRequested;
                        this.Injectors.Add(injectorModel);
                    }

                    this.RaisePropertyChanged(nameof(this.Injectors));
                    this.YAxis.AxisTitle = Resources.DeviationRpm;
                    this.YAxis.VisibleRange = new DoubleRange(-50, 20);
                    this.EngineSpeedLabel = Resources.EngineSpeed;
                    this.StartTestEnabled = true;
                    break;

                case CompressionTestType.FordMisfire:
                    this.Injectors = new List<InjectorModel>();
                    for (int i = 0; i < numCylinders; i++)
                    {
                        var injectorModel = new InjectorModel(() => { return this.TestAcceptingInput && this.StartTestEnabled; }, i);
                        injectorModel.InjectorCutRequested += this.InjectorModel_InjectorCutRequested;
                        this.Injectors.Add(injectorModel);
                    }

                    this.RaisePropertyChanged(nameof(this.Injectors));
                    this.YAxis.AxisTitle = string.Empty;
                    this.YAxis.VisibleRange = new DoubleRange(-1, 1);
                    this.EngineSpeedLabel = Resources.EngineSpeed;
                    this.StartTestEnabled = true;
                    break;

                case CompressionTestType.PaccarCylinderContribution:
                    this.Injectors = new List<InjectorModel>();
                    this.EngineSpeedLabel = Resources.EngineSpeed;
                    for (int i = 0; i < numCylinders; i++)
                    {
                        var injectorModel = new InjectorModel(() => { return this.TestAcceptingInput && this.StartTestEnabled; }, i);
                        injectorModel.InjectorCutRequested += this.InjectorModel_InjectorCutRequested;
                        this.Injectors.Add(injectorModel);
                    }

                    this.RaisePropertyChanged(nameof(this.Injectors));
                    this.YAxis.AxisTitle = Resources.DeviationRpm;
                    this.YAxis.VisibleRange = new DoubleRange(-20, 10);
                    break;
                case CompressionTestType.CylinderBalancing:
                    this.EngineSpeedLabel = Resources.EngineSpeed;
                    this.YAxis.AxisTitle = "%";
                    this.YAxis.VisibleRange = new DoubleRange(-100, 100);
                    break;
            }
            // The dash-separated firing order becomes the x labels; position k is shown at x =
            // k+1.
            this.labelProvider.InjectorLabels = firingOrder.Split('-');
            this.XAxis.LabelProvider = this.labelProvider;
            this.RaisePropertyChanged(nameof(this.XAxis));
            // The y range is widened by a fraction of 0.05 at both ends, so the extreme values do
            // not touch the chart border.
            if (this.YAxis.VisibleRange != null)
            {
                this.YAxis.VisibleRange.GrowBy(0.05, 0.05);
            }
            this.RaisePropertyChanged(nameof(this.YAxis));
            this.RaisePropertyChanged(nameof(this.EngineSpeedLabel));
        }

        private void ShowTorronixCompressionTestResults()
        {
            // Runs on the second success message of the CylinderCompression type: it releases the
            // countdown thread's final wait, joins it and then draws a single final frame.
            this.stopSignal.Set();
            this.compressionTestThread.Join();
            this.GraphVisible = true;
            this.CountdownTimerVisible = false;
            this.ProgressText = BaseResources.TestCompleted;
            this.QuitTestEnabled = true;
            this.StartTestEnabled = true;
            this.UpdateChartValues();
        }

        private void RequestEnableAll()
        {
            // Clearing the pending cut makes the next success reply report that all injectors are
            // enabled.
            this.cylinderToCut = -1;
            this.Module.SendMessageResponse((short)ResultCode.Successful, string.Format("{0:d}", TestCommand.StartTestButtonClicked));
        }

        private void RequestCutInjector(int injectorNum)
        {
            this.cylinderToCut = injectorNum;
            // The host gets the zero-based cylinder number, not the button index: with firing
            // order 1-5-3-6-2-4, button 1 maps to cylinder 5 and 4 is sent.
            this.Module.SendMessageResponse((short)ResultCode.Successful, string.Format("{0:d}§{1:d}", TestCommand.StartTestButtonClicked, this.cylindersInFiringOrder[injectorNum] - 1));
        }

        private void InjectorModel_InjectorCutRequested(object sender, int index)
        {
            // Input is blocked until the host answers; both the success handler and the
            // contribution failure branch turn it back on.
            this.TestAcceptingInput = false;
            // Pressing a button that is already cut asks to enable all; pressing any other button
            // asks to cut that one, and SetCutCylinder later leaves only one marked.
            if (this.Injectors[index].InjectorCut)
            {
                this.RequestEnableAll();
            }
            else
            {
                this.RequestCutInjector(index);
            }
        }

        private void UpdateChartValues()
        {
            double meanValue;
            int i;
            // For the associated make "LMT", invalid or all-zero readings are still charted
            // instead of failing the test.
            bool lmtParser = this.Module.AutoIdItem.AssociatedMake == "LMT";
            this.cylinderDatapoints.ForEach(dp => dp.UpdateAttributes(DatapointAttributes.Value));
            if (!this.cylinderDatapoints.All(dp => dp.IsValidValue) && !lmtParser)
            {
                this.ProgressText = BaseResources.TestFailed;
                return;
            }
            List<double> valuesFinal = new List<double>();
            bool valuesAllNull = true;
            foreach (IXvdsDatapoint dp in this.cylinderDatapoints)
            {
                double curVal;
                if (double.TryParse(dp.Value, out curVal))
                {
                    valuesFinal.Add(curVal);
                    if (curVal != 0)
                    {
                        valuesAllNull = false;
                    }
                }
            }
            if (valuesAllNull && !lmtParser)
            {
                this.ProgressText = BaseResources.TestFailed;
                return;
            }
            // A frame is skipped without a message if any value failed to parse, so the chart
            // always holds exactly one point per cylinder.
            if (valuesFinal.Count != this.cylinderDatapoints.Count)
            {
                return;
            }
            List<double> tempFinalValues = new List<double>(valuesFinal);
            // Only the RelativeCompression type charts percentages of the mean; every other type
            // charts raw values.
            if (this.testType == CompressionTestType.RelativeCompression)
            {
                meanValue = valuesFinal.Average();
                tempFinalValues = valuesFinal.Select(val => this.CalculateStdDev(val, meanValue)).ToList();
            }
            if (this.engineRpmDatapoint != null)
            {
                this.engineRpmDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
            }
            var newData = new XyDataSeries<double, double>();
            // Extra end points at x = 0.5 and x = n+0.5 take the mean of the first and last
            // values: for 90 and 100 both ends sit at 95, so the line spans the whole axis.
            double avg = new double[] { tempFinalValues.First(), tempFinalValues.Last() }.Average();
            newData.Append(x: 0.5, avg);
            for (i = 0; i < tempFinalValues.Count; i++)
            {
                newData.Append(i + 1, tempFinalValues[i]);
            }
            newData.Append(tempFinalValues.Count + 0.5, avg);
            this.AppendDataSeries(newData);
            if (this.engineRpmDatapoint != null)
            {
                this.EngineSpeedValue = this.engineRpmDatapoint.ValueWithUnit;
            }
        }

        /// <summary>
        /// May be called from a worker thread, so the shift runs on the UI thread: series 0 drops
        /// its data, each later series moves down one slot and series 5 takes the new frame.
        /// </summary>
        private void AppendDataSeries(IXyDataSeries<double, double> newData)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                for (int i = 0; i < 5; i++)
                {
                    this.DataSeries[i].DataSeries = this.DataSeries[i + 1].DataSeries;
                }

                this.DataSeries[5].DataSeries = newData;
                this.RaisePropertyChanged(nameof(this.DataSeries));
            });
        }

        private void HandleUpdateFailure(string[] args)
        {
            // The CylinderCompression type stops any running countdown and records the failure; it
            // then also falls through to the final else branch below.
            if (this.testType == CompressionTestType.CylinderCompression)
            {
                if (this.compressionThreadRunning)
                {
                    this.stopSignal.Set();
                    this.compressionTestThread.Join();
                }
                CountdownTimerVisible = false;
                this.testResultsDescription += BaseResources.TestFailed + Environment.NewLine;
            }

            // A failed injector request in the CylinderContribution type does not end the test:
            // input comes back, the failure is shown and logged, and the pending cut is cleared.
            if (this.testType == CompressionTestType.CylinderContribution && this.contributionTestStarted)
            {
                this.TestAcceptingInput = true;
                this.ProgressText = this.cylinderToCut != -1 ? $"{Resources.FailedDisableInjector} {this.cylindersInFiringOrder[this.cylinderToCut]}." : Resources.FailedEnableAllInjectors;
                this.cylinderToCut = -1;
                this.testResultsDescription += this.ProgressText + Environment.NewLine;
                return;
            }
            else if (this.testType == CompressionTestType.RelativeCompression)
            {
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage(Resources.FailedDisableFueling, null));
                this.testResultsDescription += Resources.FailedDisableFueling + Environment.NewLine;
            }
            else
            {
                // All other types, CylinderCompression included, show the crankshaft-query dialog
                // and then quit.
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage(Resources.FailedQueryCrankshaft, null));
                this.testResultsDescription += Resources.FailedQueryCrankshaft + Environment.NewLine;
            }

            this.OnQuit();
        }

        /// <summary>
        /// Exactly one button can show as cut; a value of -1, or any index out of range, clears
        /// them all.
        /// </summary>
        private void SetCutCylinder(int cylinder = -1)
        {
            for (int i = 0; i < this.Injectors.Count; i++)
            {
                this.Injectors[i].InjectorCut = i == cylinder;
            }
        }

        private void HandleUpdateSuccess(string[] args)
        {
            // Input is turned back on before anything else, whatever the test type.
            this.TestAcceptingInput = true;
            switch (this.testType)
            {
                // Each success reply starts a new countdown thread for this type.
                case CompressionTestType.RelativeCompression:
                    this.compressionTestThread = new Thread(this.Thread_PerformCountdown);
                    this.compressionTestThread.Start();
                    break;

                // The first success starts the countdown and answers the host with an update
                // command; the next one, which arrives while the thread waits, shows the results.
                case CompressionTestType.CylinderCompression:
                    if (!this.compressionThreadRunning)
                    {
                        this.compressionTestThread = new Thread(this.Thread_PerformCountdown);
                        this.compressionTestThread.Start();

                        string output = string.Format("{0:d}", TestCommand.StartTestButtonClicked);
                        this.Module.SendMessageResponse((short)ResultCode.Successful, output);
                    }
                    else
                    {
                        this.ShowTorronixCompressionTestResults();
                    }
                    break;

                case CompressionTestType.CylinderContribution:
                case CompressionTestType.CylinderBalancing:
                case CompressionTestType.PaccarCylinderContribution:
                case CompressionTestType.FordMisfire:
                    // The first success starts the chart thread; later successes are replies to
                    // injector or balancing requests and are handled per type below.
                    if (!this.contributionTestStarted)
                    {
                        this.compressionTestThread = new Thread(this.Thread_UpdateChart);
                        this.compressionTestThread.Start();
                        this.contributionTestStarted = true;
                        if (this.testType == CompressionTestType.CylinderBalancing)
                        {
                            this.ResetVisible = true;
                        }
                    }
                    else
                    {
                        if (this.testType == CompressionTestType.CylinderContribution)
                        {
                            // The message shows the cylinder number from the firing order and the
                            // one-based button position; after that the pending cut is marked and
                            // cleared.
                            this.ProgressText = this.cylinderToCut != -1 ? $"{Resources.DisabledInjector} {this.cylindersInFiringOrder[this.cylinderToCut]} {Resources.SlashCylinder} {this.cylinderToCut + 1}." : Resources.EnabledAllInjectors;
                            this.SetCutCylinder(this.cylinderToCut);
                            this.cylinderToCut = -1;
                            this.testResultsDescription += this.ProgressText + Environment.NewLine;
                        }
                        else if (this.testType == CompressionTestType.CylinderBalancing)
                        {
                            // For the CylinderBalancing type a later success ends the run, so
                            // Start becomes available again and the next success will launch a new
                            // chart thread.
                            this.stopSignal.Set();
                            this.compressionTestThread.Join();
                            base.StartTestEnabled = true;
                            this.contributionTestStarted = false;
                            this.TestStarted = false;
                        }
                        else if (this.testType == CompressionTestType.PaccarCylinderContribution)
                        {
                            this.StartTestEnabled = true;
                            // When a cut was requested, the status datapoint reports the outcome
                            // instead, through Module_DatapointReceived.
                            if (this.cylinderToCut == -1)
                            {
                                this.ProgressText = Resources.EnabledAllInjectors;
                                this.testResultsDescription += this.ProgressText + Environment.NewLine;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The flag is true only for a valid, parsable, nonzero engine speed. With no engine-speed
        /// datapoint it keeps the caller's value, which starts as false.
        /// </summary>
        private void UpdateEngineCrankingStatus(ref bool isEngineCranking)
        {
            if (this.engineRpmDatapoint != null)
            {
                this.engineRpmDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                double rpm;
                if (this.engineRpmDatapoint.IsValidValue && double.TryParse(this.engineRpmDatapoint.Value, out rpm))
                {
                    isEngineCranking = rpm != 0;
                }
                else
                {
                    isEngineCranking = false;
                }
            }
        }

        private void Thread_PerformCountdown()
        {
            // Set first so Cleanup, OnQuit and the success handler see the thread as running.
            this.compressionThreadRunning = true;
            List<int> rpmVals = new List<int>();
            this.ProgressText = Resources.CrankEngineUntilZero;
            this.CountdownTimerVisible = true;
            this.GraphVisible = false;

            TimeSpan timeout = TimeSpan.FromSeconds(10);
            long elapsedTime;
            var sw = new System.Diagnostics.Stopwatch();

            // The stopwatch runs only while the engine cranks and goes back to zero whenever
            // cranking stops, so the countdown ends after 10 seconds of unbroken cranking.
            bool isEngineCranking = false;
            this.UpdateEngineCrankingStatus(ref isEngineCranking);
            do
            {
                // The remaining time is shown with the culture's default decimals, for example
                // "10.00 sec" before cranking starts; the engine speed is polled about every 10
                // ms.
                elapsedTime = (long)timeout.TotalMilliseconds - sw.ElapsedMilliseconds;
                this.CountdownTimerText = string.Format("{0:N} sec", elapsedTime / 1000.0);
                this.UpdateEngineCrankingStatus(ref isEngineCranking);

                // Engine speed is sampled only while cranking, and truncated to whole RPM, for the
                // average shown at the end.
                if (this.engineRpmDatapoint != null && this.engineRpmDatapoint.IsValidValue && isEngineCranking)
                {
                    double rpm;
                    if (double.TryParse(this.engineRpmDatapoint.Value, out rpm))
                    {
                        rpmVals.Add((int) rpm);
                    }
                }

                if (isEngineCranking)
                {
                    if (!sw.IsRunning) sw.Start();
                }
                else
                {
                    if (sw.IsRunning) sw.Reset();
                }

            }
            while (elapsedTime > 0 && !this.stopSignal.WaitOne(10));

            // Stopped early by the signal, the thread shows nothing and just leaves; only a
            // finished countdown reports results.
            if (elapsedTime <= 0)
            {
                // The CylinderCompression type waits for the host's result: Quit is disabled and
                // the thread blocks until the next success, a failure or Cleanup sets the signal.
                if (this.testType == CompressionTestType.CylinderCompression)
                {
                    this.CountdownTimerText = BaseResources.Zero_Zero_Seconds;
                    this.ProgressText = BaseResources.WaitingForResults;
                    this.QuitTestEnabled = false;
                    this.stopSignal.WaitOne();
                }
                else
                {
                    this.ProgressText = BaseResources.TestCompleted;
                    this.CountdownTimerVisible = false;
                    this.GraphVisible = true;
                    this.UpdateChartValues();
                    // Average cranking speed: samples 180, 200 and 220 give "200" followed by the
                    // datapoint's units; with no samples the previous text stays.
                    if (rpmVals.Any())
                    {
                        this.EngineSpeedValue = ((int)rpmVals.Average()).ToString() + " " + this.engineRpmDatapoint.Units;
                    }
                    this.testResultsDescription += this.ProgressText + Environment.NewLine;
                }
            }
            // Cleared on every exit path, so later stop requests skip the Join.
            this.compressionThreadRunning = false;
        }

        /// <summary>
        /// Turns whole x positions into firing-order labels: 1.0 or 1.9 both truncate to index 0,
        /// while 0.5 and anything beyond the last cylinder give an empty label.
        /// </summary>
        private class RelativeCompressionNumericLabelProvider : NumericLabelProvider
        {
            public string[] InjectorLabels { get; set; }

            public override string FormatLabel(IComparable dataValue)
            {
                if (dataValue.GetType() == typeof(double))
                {
                    int index = ((int)(double)dataValue) - 1;
                    return index < 0 || index >= this.InjectorLabels.Length ? string.Empty : this.InjectorLabels[index];
                }

                return string.Empty;
            }
        }
    }
}
