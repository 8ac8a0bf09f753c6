/*
 * Runs an output activation test. A start message names a datapoint and a category, fills
 * AvailableTests from that category and subscribes to the module's datapoint updates.
 * ProgressTextCheck enables Start only when the duration and duty-cycle inputs are valid (or the
 * test is enumerated) and the selected datapoint has reported a value. Start, Enable and Disable
 * send SetValue, and the module's TestResult reply is read against lastSentCommand. For duration
 * tests, that reply starts a background timer that sends StopTest when the duration ends. Cleanup
 * stops the timer, unsubscribes and saves the accumulated result text to vehicle history.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Ralvomex.Entities;
using Dorvodor.Hds.Plugin.Ralvomex.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
	public class OutputsTestViewModel : PluginViewModelBase
	{
        /// <summary>
        /// Set to wake a waiting timer thread early. A fresh instance is made before each new
        /// timer, so setting it only releases the thread that captured it.
        /// </summary>
        private ManualResetEvent wakeEvent = new ManualResetEvent(false);

		bool isEnumeratedTest;
		DatapointModel selectedTest;
		/// <summary>
		/// Tells ParseMessage whether a TestResult reply answers a StopTest or a SetValue.
		/// </summary>
		int lastSentCommand = 0;
		/// <summary>
		/// True after Disable, so the next SetValue reply leaves OutputActive false.
		/// </summary>
		bool disableSent;
		bool outputActive;
		string duration;
		string desiredValue;
		string testResultDescription;
		private ICommand enableCommand;
		private ICommand disableCommand;
		private VehicleHistoryTestResult testResult;
		private Thread durationtThread;
		/// <summary>
		/// Volatile because the timer thread reads it while the UI thread writes it.
		/// </summary>
		private volatile bool shouldStop;
		/// <summary>
		/// These three flags are combined in ProgressTextCheck to decide whether Start is enabled.
		/// </summary>
		private bool dutyCycleValueCheck;
		private bool durationCheck;
		private bool datapointCheck;
		private string datapointValueUnit;

		/// <summary>
		/// Command to enable digital output test.
		/// </summary>
		public ICommand EnableCommand
		{
			get { return this.enableCommand = this.enableCommand ?? new RelayCommand(this.OnEnable); }
		}

		/// <summary>
		/// Command to disable digital output test.
		/// </summary>
		public ICommand DisableCommand
		{
			get { return this.disableCommand = this.disableCommand ?? new RelayCommand(this.OnDisable); }
		}

		/// <summary>
		/// Command to stop test.
		/// </summary>
		public override ICommand StopTestCommand
		{
			// A new command is built on each get, and it can run only while TestAcceptingInput is
			// true.
			get { return new RelayCommand(this.OnStop, () => this.TestAcceptingInput); }
		}

		// True if isEnumerated Test, enabled toggle active.  False if duration based differentiates between start or enable/disable buttons.
		public bool IsEnumeratedTest
		{
			get { return this.isEnumeratedTest; }
			set { base.Set(ref this.isEnumeratedTest, value); }
		}

		public string DesiredValue
		{
			get { return this.desiredValue; }
			set
			{
                // Validity is recomputed only when the text actually changed.
                if (base.Set(ref this.desiredValue, value))
                {
					this.dutyCycleValueCheck = this.IsValueInBoundsDesiredValue();
					this.ProgressTextCheck();
				}
			}
		}

		public string Duration
		{
			get { return this.duration; }
			set
			{
				if (base.Set(ref this.duration, value))
				{
					this.durationCheck = this.IsValueInBoundsDuration();
					this.ProgressTextCheck();
				}
			}
		}

		public bool OutputActive
		{
			get { return this.outputActive; }
			set { base.Set(ref this.outputActive, value); }
		}
		public ObservableCollection<DatapointModel> AvailableTests { get; set; }

		public DatapointModel SelectedTest
		{
			get { return this.selectedTest; }
			set
			{
				// The previous datapoint is kept so that it can be unsubscribed once the new
				// selection is stored.
				DatapointModel oldDatapoint = this.selectedTest;
				if (base.Set(ref this.selectedTest, value))
				{
					oldDatapoint?.Datapoint.Unsubscribe();

					if (this.selectedTest != null)
					{
						// A newly selected datapoint counts as unresponsive until
						// Module_DatapointReceived delivers a value with its Id.
						this.datapointCheck = false;
						this.selectedTest.Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
						this.ProgressTextCheck();
						this.selectedTest.Datapoint.Subscribe();
					}
				}
			}
		}

		public OutputsTestViewModel()
		{
			this.AvailableTests = new ObservableCollection<DatapointModel>();
		}


		/// <summary>
		/// Duration tests need both inputs valid before the datapoint is even checked. For example,
		/// a duration of "70" shows the input prompt even when the datapoint is responsive.
		/// </summary>
		private void ProgressTextCheck()
		{
			if (!this.IsEnumeratedTest) {
				if(!this.dutyCycleValueCheck || !this.durationCheck) {
                    base.StartTestEnabled = false;
					base.ProgressText = "Please input values for Duration and Duty Cycle.";
                    return;
				}
			}
				
			if(!this.datapointCheck)
			{
                base.StartTestEnabled = false;
				base.ProgressText = "This datapoint is unresponsive. Please select another.";
				return;
			}

            base.StartTestEnabled = true;
            // Shows the latest value received for the selected datapoint, such as "Fan: 40 %".
            base.ProgressText = $"{this.selectedTest.Description}: {this.datapointValueUnit}";
		}

        public override void Cleanup()
        {
			this.StopThread();

            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            this.selectedTest?.Datapoint.Unsubscribe();

			// A result exists only after at least one Start, Enable or Disable, and its text is
			// stored once here.
			if(this.testResult != null)
			{
				this.testResult.ResultDescription = this.testResultDescription;
				ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
			}
            
            base.Cleanup();
        }

        

        public override void ParseMessage(string[] fields)
        {
            // Messages with an empty or non-numeric first field are ignored entirely, and input
            // stays blocked.
            if (fields.Length > 0 && int.TryParse(fields[0], out int commandInt))
            {
                if ((TestCommand)commandInt == TestCommand.StartTest)
                {
                    HandleStartTestMessage(fields);
                }
                else if ((TestCommand)commandInt == TestCommand.TestResult)
                {
					if (this.lastSentCommand == (int)TestCommand.StopTest)
					{
						this.StopThread();
						this.OutputActive = false;					
					}
					else if(this.lastSentCommand == (int)TestCommand.SetValue) 
					{
						// Cleared before a new timer starts; otherwise the new thread's loop would
						// exit at once.
						this.shouldStop = false;

						if (!this.IsEnumeratedTest)						
						{
							// Releases any earlier timer thread before the event is replaced, so
							// only one timer stays waiting.
							this.wakeEvent.Set();
							this.wakeEvent = new ManualResetEvent(false);
							// The lambda reads Duration when the thread begins, so the value then
							// current sets the timeout.
							this.durationtThread = new Thread(() => Thread_TimedButtonChange(Duration));
							this.durationtThread.IsBackground = true;
							this.durationtThread.Start();
						}

						this.OutputActive = !this.disableSent;
					}
                }                

                // Any parsed command, including an unknown one, re-enables input.
                base.TestAcceptingInput = true;
            }
        }

        protected override void OnStop()
        {
			this.lastSentCommand = (int)TestCommand.StopTest;
            // Fields are separated by '§', for example "StopTest§id".
            this.Module.SendMessageResponse(0, $"{((int)TestCommand.StopTest).ToString()}§{this.selectedTest.Id}");
        }

		protected void StopThread()
		{
			// Setting the event makes WaitOne return early, so the thread exits without sending
			// StopTest.
			this.shouldStop = true;
			this.wakeEvent.Set();
		}

		protected void Thread_TimedButtonChange(string duration)
		{
			// Captured once, so a later replacement of wakeEvent cannot reach this thread.
			var wake = this.wakeEvent;
			while(!this.shouldStop)
			{
				// Invariant parsing, so "2.5" gives a 2500 ms wait whatever the UI culture.
				var time = Double.Parse(duration, NumberStyles.Float, CultureInfo.InvariantCulture);
				var wakeTest = wake.WaitOne((int)(time * 1000));
				if (wakeTest)
				{
					wake.Reset();
					break;
				}
				else
				{
					// On timeout, StopTest is sent on the UI thread and the loop ends after one
					// pass.
					GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(() => this.OnStop());
                    this.shouldStop = true;
                    this.OutputActive = false;
				}
			}
		}

        protected override void OnStart()
		{
			// For example, this records "5 sec, 40 %" for a five-second test at 40 percent.
			this.CreateTestResults(Duration + " sec, " + DesiredValue + " %");

			this.lastSentCommand = (int)TestCommand.SetValue;
			this.disableSent = false;
			// Sent as "SetValue§id§dutyCycle§duration", using the raw text strings.
			this.Module.SendMessageResponse(0, $"{((int)TestCommand.SetValue).ToString()}§{this.selectedTest.Id}§{this.DesiredValue}§{this.Duration}");
		}

		private void CreateTestResults(string testArguments)
        {
            // The first call creates the result with a header line, and later calls append one
            // line per action.
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
                this.testResultDescription = Resources.OutputsRunStatement + Environment.NewLine + 
                    $"{this.SelectedTest.Description}" + " - " + testArguments;
            }
            else
            {
                this.testResultDescription += $"{Environment.NewLine}{this.SelectedTest.Description}" + " - " + testArguments;
            }            
        }

        private void HandleStartTestMessage(string[] fields)
        {
			// Fields 2, 3 and 4 carry the datapoint id, test id and category index, and Parse
			// throws on non-numeric text.
			uint datapointId = UInt32.Parse(fields[2]);
            base.Datapoint = this.Module.CreateDatapoint(datapointId);
            base.Datapoint.UpdateDescriptions();

            RalvomexTestId testId = (RalvomexTestId)int.Parse(fields[3]);
            int categoryIndex = int.Parse(fields[4]);

			var category = this.Module.GetCategoryById(categoryIndex);
			this.IsEnumeratedTest = testId == RalvomexTestId.ActivateDigitalOutputFunctions
				|| testId == RalvomexTestId.ActivateDigitalOutputPins;

            // Start stays disabled until the first selection has been validated.
            this.StartTestEnabled = false;
            foreach (var datapoint in category.GetDatapoints(DatapointAttributes.ValueWithUnits))
			{
                datapoint.UpdateDescriptions();
                this.AvailableTests.Add(new DatapointModel(datapoint));
			}
            
            // Subscribed before the first selection, so that datapoint's first value is caught.
            this.Module.DatapointReceived += this.Module_DatapointReceived;
            // Running the SelectedTest setter subscribes and validates this entry, and it throws
            // if the category had no datapoints.
            this.SelectedTest = this.AvailableTests[0];
        }

		private void OnEnable()
		{
			this.CreateTestResults(Dorvodor.Hds.Plugin.Base.Properties.Resources.Enable);

			this.lastSentCommand = (int)TestCommand.SetValue;
			this.disableSent = false;
			// The enable value is 1, while Disable sends 0.
			this.Module.SendMessageResponse(0, $"{((int)TestCommand.SetValue).ToString()}§{this.selectedTest.Id}§{1}");
		}

		private void OnDisable()
		{
            this.CreateTestResults(Dorvodor.Hds.Plugin.Base.Properties.Resources.Disable);

            this.lastSentCommand = (int)TestCommand.SetValue;
            this.disableSent = true;
			this.Module.SendMessageResponse(0, $"{((int)TestCommand.SetValue).ToString()}§{this.selectedTest.Id}§{0}");
		}

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            foreach (var datapoint in this.AvailableTests)
            {
                if (datapoint.Id == e.Datapoint.Id)
                {
                    datapoint.UpdateDatapoint(e.Datapoint);
                    break;
                }
            }
			// Only the selected datapoint's reply marks it responsive and refreshes the progress
			// text.
			if (selectedTest != null && e.Datapoint.Id == selectedTest.Id)
			{
				datapointCheck = true;
				datapointValueUnit = e.Datapoint.ValueWithUnit;
				this.ProgressTextCheck();
			}
        }

        /// <summary>
        /// Accepts 0 to 60 inclusive, so "60" passes while "61", "-1" and "abc" fail.
        /// </summary>
        private bool IsValueInBoundsDuration()
        {
            if (String.IsNullOrWhiteSpace(this.Duration))
            {
                return false;
            }

            if (!Double.TryParse(this.Duration, NumberStyles.Float, CultureInfo.InvariantCulture, out double testValue)
                    || testValue < 0 || testValue > 60)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts a duty cycle of 0 to 100 inclusive in invariant format.
        /// </summary>
        private bool IsValueInBoundsDesiredValue()
        {
            if (String.IsNullOrWhiteSpace(this.DesiredValue))
            {
                return false;
            }

            if (!Double.TryParse(this.DesiredValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double testValue)
                    || testValue < 0 || testValue > 100)
            {
                return false;
            }

            return true;
        }
    }	
}
