using CommonServiceLocator;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// View model for the wheel spin test: each wheel is numbered, starting at 1, in the order it
    /// first passes its spinning threshold while the test is running.
    /// </summary>
    public class WheelSequenceViewModel : PluginViewModelBase
    {
        #region Public Fields

        private ObservableCollection<WheelSequenceDatapointModel> datapoints;
        #endregion

        /// <summary>
        /// Keyed by wheel datapoint id so incoming updates find their wheel. Two wheels sharing an
        /// id make ToDictionary throw.
        /// </summary>
        private Dictionary<uint, WheelSequenceDatapointModel> datapointsDictionary = new Dictionary<uint, WheelSequenceDatapointModel>();

        private string testResultsDescription;

        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Initializes a new instance of the WheelSequenceViewModel class.
        /// </summary>
        public WheelSequenceViewModel()
        {
            ProgressText = Resources.StartRotatingWheels;
            StartTestEnabled = true;
            TestAcceptingInput = true;
            Running = false;
            CurrentNumber = 1;
        }


        /// <summary>
        /// Gets or sets the wheel datapoints monitored by this test.
        /// </summary>
        public ObservableCollection<WheelSequenceDatapointModel> Datapoints
        {
            get { return datapoints; }
            set
            {
                // Only the first assignment is taken; later sets are ignored, so the event
                // subscription and the lookup table are built once.
                if (datapoints == null)
                {
                    // The handler is attached before the collection is stored; Cleanup detaches it
                    // only when datapoints is non-null, which matches this one subscription.
                    Module.DatapointReceived += Module_DatapointReceived;
                    Set(ref datapoints, value);
                    this.datapoints.CollectionChanged += WheelDatapoints_CollectionChanged;
                    datapointsDictionary = value.ToDictionary(val => val.Id);
                    RaisePropertyChanged(() => ListPopulated);
                }

            }
        }

        public bool Running { get; set; }
        public int CurrentNumber { get; set; }

        /// <summary>
        /// Gets a value indicating whether the list has been populated.
        /// </summary>
        public bool ListPopulated
        {
            get
            {
                return datapoints?.Any() ?? false;
            }
        }

        /// <summary>
        /// Implements the ParseMessage function for the test.
        /// </summary>
        /// <param name="fields">Array of command parameters.</param>
        public override void ParseMessage(string[] fields)
        {
            int index = 0;

            while (index < fields.Length)
            {
                if (!int.TryParse(fields[index++], out int command))
                {
                    break;
                }

                if (command == 201)
                {
                    // Skips the field between the command and the test datapoint id.
                    index++;
                    // Get the Datapoint
                    uint dpId = uint.Parse(fields[index++]);
                    Datapoint = Module.CreateDatapoint(dpId);
                    Datapoint.UpdateDescriptions();
                    // Skips the field between the test datapoint id and the wheel count.
                    index++;

                    // Get the wheel datapoints.
                    int count = int.Parse(fields[index++]);
                    var wheels = new ObservableCollection<WheelSequenceDatapointModel>();
                    for (int i = 0; i < count; i++)
                    {
                        uint wheelId = uint.Parse(fields[index++]);
                        IXvdsDatapoint wheelDatapoint = Module.CreateDatapoint(wheelId);
                        wheelDatapoint.UpdateDescriptions();
                        wheelDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.NumericValue);
                        wheels.Add(new WheelSequenceDatapointModel(wheelDatapoint));
                    }

                    // With a count of zero, Datapoints stays null, so there is no subscription and
                    // ListPopulated stays false.
                    if (count > 0)
                    {
                        Datapoints = wheels;
                    }

                    // Skips the trailing field after the wheel ids.
                    index++;
                }
                else if (index < fields.Length)
                {
                    // Any other command is treated as taking one argument, which is skipped.
                    index++;
                }
            }
        }

        /// <summary>
        /// This function is invoked when the selected test is cleaned up,
        /// and is about to be destroyed.
        /// </summary>
        public override void Cleanup()
        {
            // Remove the event handler if we have subscribed.
            if (datapoints != null) Module.DatapointReceived -= Module_DatapointReceived;

            // The history entry is written here, not in OnQuit, so it is saved once when the
            // screen is torn down, with all text gathered so far.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            // Allow the base class an opportunity to clean up,
            // such as turning off the TesterPresent message.
            base.Cleanup();
        }

        private void WheelDatapoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => ListPopulated);
        }

        /// <summary>
        /// New value has been received from the datapoint.
        /// Update the UI appropriately.
        /// </summary>
        /// <param name="sender">Sender object that triggered the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Updates are ignored before Start and when no wheels were configured.
            if (!Running || (Datapoints?.Count ?? 0) <= 0)
                return;

            // A wheel keeps the first order number it gets; later updates for a wheel that already
            // has one are ignored.
            if (!datapointsDictionary.TryGetValue(e.Datapoint.Id, out WheelSequenceDatapointModel wheel) || wheel.HasOrder)
                return;

            if (!WheelIsSpinning(e))
                return;

            wheel.UpdateDatapoint(e.Datapoint);
            wheel.Speed = wheel.ValueWithUnit;
            // Order numbers follow arrival: the first wheel to spin gets "1", the next "2", and so
            // on.
            wheel.Order = CurrentNumber.ToString();
            CurrentNumber++;
        }

        /// <summary>
        /// Reads English values for RPM and MPH and the metric value for KPH. Units are matched
        /// case-insensitively, and unknown units never count as spinning. A wheel counts as
        /// spinning above 28 RPM, 2 KPH or 1 MPH; for example, 1.5 MPH counts and exactly 1 MPH
        /// does not.
        /// </summary>
        private static bool WheelIsSpinning(DatapointReceivedEventArgs e)
        {
            var hasOrder = false;

            e.Datapoint.UpdateAttributes(DatapointAttributes.NumericValue | DatapointAttributes.HasDescriptions);

            switch (e.Datapoint.Units.ToUpper())
            {
                case "RPM":
                    if (double.TryParse(e.Datapoint.EnglishValue, out var engRPM) && engRPM > 28)
                        hasOrder = true;
                    break;

                case "KPH":
                    if (double.TryParse(e.Datapoint.MetricValue, out var engKPH) && engKPH > 2)
                        hasOrder = true;
                    break;

                case "MPH":
                    if (double.TryParse(e.Datapoint.EnglishValue, out var engMPH) && engMPH > 1)
                        hasOrder = true;
                    break;
            }

            return hasOrder;
        }

        /// <summary>
        /// Called when the test is started.
        /// </summary>
        protected override void OnStart()
        {
            // Running is set before subscribing so the first updates that arrive are not dropped.
            Running = true;
            OnHidePreconditions();

            SubscribeWheelDatapoints();
            base.OnStart();

            StartTestEnabled = false;
            TestAcceptingInput = true;
            if (testResult == null)
            {
                // Kept across restarts, so one history entry collects every start; Datapoint must
                // already be set by command 201.
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
            testResultsDescription = $"{testResultsDescription}{Dorvodor.Hds.Plugin.Base.Properties.Resources.TestStarted}{System.Environment.NewLine}";
        }

        /// <summary>
        /// Called when the test is quit.
        /// </summary>
        protected override void OnQuit()
        {
            // Unsubscribe the wheel datapoints from the XVDS.
            UnsubscribeWheelDatapoints();

            // Allow the base class an opportunity to clean up,
            // in this case it will sent the "END" command to
            // the test module.
            base.OnQuit();
        }

        private void SubscribeWheelDatapoints()
        {
            Module.SubscribeDatapoints(XVDSDatapointList);

        }

        private void UnsubscribeWheelDatapoints()
        {
            Module.UnsubscribeDatapoints(XVDSDatapointList);
        }

        /// <summary>
        /// A new list is built on each call; it is null when no wheels were configured.
        /// </summary>
        private IList<IXvdsDatapoint> XVDSDatapointList => datapoints?.Select(o => o.Datapoint).ToList();
    }
}
