/*
 * Runs the fuel timing test. The device's Start command names three datapoints (engine speed,
 * slider and progress), the slider range and whether the reset was already sent.
 * HandleStartTestCommand subscribes these datapoints in message order, so their list positions
 * match TimingDatapointIndex. Module_DatapointReceived keeps the Start Test button enabled only
 * while engine speed is strictly inside 999.9 to 1200.1 rpm and the slider datapoint holds a real
 * value. When the speed first enters that window, it sends a reset command and waits for a 108
 * update. OnStart sends command 207 and creates the vehicle history result, and Cleanup stores it
 * with the completion text collected from the progress datapoint.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Caterpillar.Entities;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using static Dorvodor.Hds.Plugin.Caterpillar.Module;
using System.Windows;
using Dorvodor.Hds.Plugin.Caterpillar.Properties;
using Dorvodor.Hds.Plugin.Base.View;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
	/// <summary>
	/// This class contains properties that the main View can data bind to.
	/// <para>You can also use Blend to data bind with the tool's support.</para>
	/// <para>See http://www.galasoft.ch/mvvm/getstarted/ for more information.</para>
	/// </summary>
	public class TimingViewModel : PluginViewModelBase
	{
		#region <<< Constants >>>

		/// <summary>
		/// Number of datapoints
		/// </summary>
		private const int NumberDatapoints = 3;

		/// <summary>
		/// Command that runs the test on the device
		/// </summary>
		private const int RunTestCommand = 207;

		/// <summary>
		/// Lower engine speed bound (exclusive) that allows the test
		/// </summary>
		private const double EngineRpmMinimumExclusive = 999.9;

		/// <summary>
		/// Upper engine speed bound (exclusive) that allows the test
		/// </summary>
		private const double EngineRpmMaximumExclusive = 1200.1;

		#endregion

		#region <<< Fields >>>

		/// <summary>
		/// List of subscibed datapoints
		/// </summary>
		private List<IXvdsDatapoint> subscribedDatapoints;

		/// <summary>
		/// The number of pressure step up and down values
		/// </summary>
		private double sliderValue = 0;

		/// <summary>
		/// Slider minimum display value
		/// </summary>
		private double sliderMinimum = 0;

		/// <summary>
		/// Slider maximum display value
		/// </summary>
		private double sliderMaximum = 0;

		/// <summary>
		/// Slider visibility.
		/// </summary>
		private Visibility sliderVisibility;

		/// <summary>
		/// Engine Speed
		/// </summary>
		private string engineSpeed;

		/// <summary>
		/// Is Engine above 1000 rpms?  flag.
		/// </summary>
		private bool allowTest = false;

		/// <summary>
		/// Initialize command sent?  flag.
		/// </summary>
		private bool initializeSent = false;

		/// <summary>
		/// Test started?  flag.
		/// </summary>
		private bool testStarted = false;

		/// <summary>
		/// Success displayed?  flag.
		/// </summary>
		private bool successfullDisplayed = false;

		/// <summary>
		/// Test results string.
		/// </summary>
		private string testResultsDescription;

		/// <summary>
		/// VehicleHistory test result object.
		/// </summary>
		private VehicleHistoryTestResult testResult = null;

		#endregion

		#region <<< Constructor >>>

		/// <summary>
		/// Initializes a new instance of the TimingViewModel class.
		/// </summary>
		public TimingViewModel()
			: base()
		{
			// Initialize the subscribed datapoints
			this.subscribedDatapoints = new List<IXvdsDatapoint>();

			// The slider is always visible; its range comes from the Start message.
			SliderVisibility = Visibility.Visible;

			// Sample values for the designer only.
			if (IsInDesignModeStatic)
			{
				SliderValue = 50;
				SliderMinimum = 0;
				SliderMaximum = 100;
				EngineSpeed = "1000";
				ProgressText = "Just to see some text.";
			}
		}
		#endregion

		#region <<< Public Properties >>>

		/// <summary>
		/// Slider value property
		/// </summary>
		public double SliderValue
		{
			get { return this.sliderValue; }

			set
			{
				// MVVM Light's Set raises PropertyChanged only when the new value differs from the
				// stored one.
				Set<double>("SliderValue", ref this.sliderValue, value);
			}
		}

		/// <summary>
		/// Slider maximum property
		/// </summary>
		public double SliderMaximum
		{
			get { return this.sliderMaximum; }

			set
			{
				Set<double>("SliderMaximum", ref this.sliderMaximum, value);
			}
		}

		/// <summary>
		/// Slider minimum property
		/// </summary>
		public double SliderMinimum
		{
			get { return this.sliderMinimum; }

			set
			{
				Set<double>("SliderMinimum", ref this.sliderMinimum, value);
			}
		}

		/// <summary>
		/// Slider visibility property
		/// </summary>
		public Visibility SliderVisibility
		{
			get { return this.sliderVisibility; }

			set
			{
				Set<Visibility>("SliderVisibility", ref this.sliderVisibility, value);
			}
		}

		/// <summary>
		/// Engine speed  property
		/// </summary>
		public string EngineSpeed
		{
			get { return this.engineSpeed; }

			set
			{
				Set<string>("EngineSpeed", ref this.engineSpeed, value);
			}
		}

		#endregion

		#region <<< Public Methods >>>

		/// <summary>
		/// Updates datapoint with new value, if needed
		/// </summary>
		/// <param name="fields">Parts of message to check
		/// </param>
		public override void ParseMessage(string[] fields)
		{
			// The index advances past each field as it is read, so the handlers below consume the
			// message in order.
			int index = 0;

			// An empty array or an empty first field is ignored. A non-numeric first field makes
			// Int32.Parse throw.
			if ((fields.Length == 0)
				|| string.IsNullOrEmpty(fields[0]))
			{
				return;
			}

			int cmd = Int32.Parse(fields[index++]);

			if (cmd == (int)TestCommand.Start)
			{
				HandleStartTestCommand(ref index, fields);
			}
			else
			{
				// Any other command goes to the Caterpillar command handler, which acts only on
				// 108.
				HandleCaterpillarCommand(cmd);
			}
		}

		#endregion

		#region <<< Private Methods >>>

		/// <summary>
		/// Handles start test command
		/// </summary>
		/// <param name="index">Index of parse</param>
		/// <param name="fields">Fields of message</param>
		private void HandleStartTestCommand(ref int index, string[] fields)
		{
			// ignore cktype
			index++;

			// Must subscribe to engine speed, injector number, and progess datapoints (3)
			for (int i = 0; i < NumberDatapoints; i++)
			{
				// The i-th ID is stored at list position i, so the message must list engine speed,
				// slider and progress in the order TimingDatapointIndex uses. Datapoint ends up as
				// the third datapoint created, and OnStart uses its long description.
				uint vdsid = Convert.ToUInt32(fields[index++]);
				Datapoint = CreateDatapoint(vdsid);
				this.Datapoint.UpdateDescriptions();
				this.Datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);

				this.subscribedDatapoints.Add(this.Datapoint);
			}

			// Save the engine speed.
			EngineSpeed = this.subscribedDatapoints[(int)TimingDatapointIndex.EngineSpeedVdsid].ValueWithUnit;

			// The maximum comes before the minimum. For example, fields ..., "100", "0", "1" give
			// a slider range of 0 to 100 with the reset already sent. Convert.ToBoolean on the
			// Int16 is true for any nonzero value.
			SliderMaximum = Int32.Parse(fields[index++]);
			SliderMinimum = Int32.Parse(fields[index++]);

			this.initializeSent = Convert.ToBoolean(Int16.Parse(fields[index++]));

			double speed;

			// The bounds are exclusive, so 1000 and 1200 rpm allow the test, while 999.9 and
			// 1200.1 do not.
			this.allowTest = false;
			if (double.TryParse(this.subscribedDatapoints[(int)TimingDatapointIndex.EngineSpeedVdsid].Value, out speed))
			{
				if ((speed > EngineRpmMinimumExclusive)
					&& (speed < EngineRpmMaximumExclusive)
					&& this.initializeSent)
				{
					this.allowTest = true;
				}
			}

			double sliderValue;

			// If the slider value does not parse, SliderValue becomes 0.
			double.TryParse(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value, out sliderValue);

			string sliderText = this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value;
			if ((sliderText == "N/A") || (sliderText == "NA") || (sliderText == "--") || string.IsNullOrEmpty(sliderText))
			{
				this.allowTest = false;
			}

			StartTestEnabled = this.allowTest;

			// Save the steps value
			SliderValue = sliderValue;

			// "N/A", "NA" and "--" mean no progress value, so the progress text is cleared instead
			// of shown.
			if (this.subscribedDatapoints[(int)TimingDatapointIndex.ProgressVdsid].Value != "N/A" &&
				this.subscribedDatapoints[(int)TimingDatapointIndex.ProgressVdsid].Value != "NA" &&
				this.subscribedDatapoints[(int)TimingDatapointIndex.ProgressVdsid].Value != "--")
			{
				ProgressText = this.subscribedDatapoints[(int)TimingDatapointIndex.ProgressVdsid].Value;
			}
			else
			{
				ProgressText = string.Empty;
			}

			// The handler is attached before subscribing, so updates raised once the subscription
			// begins reach it.
			DatapointReceived += Module_DatapointReceived;
			SubscribeDatapoints(this.subscribedDatapoints);
		}

		/// <summary>
		/// Handles the Caterpillar specific command.
		/// </summary>
		/// <param name="cmd">Command to handle</param>
		private void HandleCaterpillarCommand(int cmd)
		{
			switch (cmd)
			{
				// Only 108, the device's message update, is handled. It refreshes the progress
				// text from the raw value, without the placeholder filtering used elsewhere.
				case (int)CaterpillarCommandId.CommandCaterpillarMessageUpdate:
					this.subscribedDatapoints[(int)TimingDatapointIndex.ProgressVdsid].UpdateAttributes(DatapointAttributes.Value);

					this.ProgressText = this.subscribedDatapoints[(int)TimingDatapointIndex.ProgressVdsid].Value;

					// After the reset has been sent, the test is allowed exactly when the slider
					// holds a real value, not a placeholder or empty. If the reset has not been
					// sent, allowTest keeps its current state.
					if (this.initializeSent)
					{
						this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
						this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].UpdateDescriptions();
						if ((this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value == "N/A") ||
							(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value == "NA") ||
							(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value == "--") ||
							string.IsNullOrEmpty(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value))
						{
							this.allowTest = false;
						}
						else
						{
							this.allowTest = true;
						}
					}

					// The button mirrors allowTest after a 108 update, unless a started test has not
					// yet reported completion.
					StartTestEnabled = this.allowTest && (!this.testStarted || this.successfullDisplayed);

					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Handles Datapoint received event.
		/// </summary>
		/// <param name="sender">Object sender.</param>
		/// <param name="e">Event args.</param>
		private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			// The received datapoint is refreshed first, so Value and ValueWithUnit are current
			// for whichever branch matches.
			e.Datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);

			for (int i=0; i < this.subscribedDatapoints.Count; i++)
			{
				if (e.Datapoint.Id == this.subscribedDatapoints[i].Id)
				{
					// The branch is chosen by the datapoint's position in the list, not by its ID,
					// so it relies on the order set in HandleStartTestCommand.
					switch (i)
					{
						// Engine Speed
						case (int)TimingDatapointIndex.EngineSpeedVdsid:
							// The speed text updates even during a test. After OnStart, the break
							// leaves the button disabled, as OnStart set it.
							EngineSpeed = e.Datapoint.ValueWithUnit;

							// if the test has started, ignore
							if (this.testStarted)
							{
								break;
							}

							if (double.TryParse(e.Datapoint.Value, out double value))
							{
								if ((value > EngineRpmMinimumExclusive)
									&& (value < EngineRpmMaximumExclusive))
								{
									// On the first reading inside the window, the reset command is
									// sent once and the test stays blocked until a 108 update
									// confirms a slider value. For example, 900 then 1100 rpm
									// sends the reset; a later 108 with slider 40 enables Start.
									if (!this.initializeSent)
									{
										// Send a Caterpillar 111 to tell the device to start polling the dragged datapoints
										string commandMsg = ((int)CaterpillarCommandId.MessageReset).ToString();

										Module.SendMessageResponse((short)TestCommand.Command, commandMsg);

										this.initializeSent = true;
										this.allowTest = false;
									}
								}
								else
								{
									// Leaving the window clears initializeSent, so entering it
									// again sends the reset again. For example, 1100 then 1300 rpm
									// disables Start.
									this.initializeSent = false;
									this.allowTest = false;
								}
							}
							else
							{
								// A speed that is not a number blocks the test.
								this.allowTest = false;
							}

							// Even inside the window, the test is blocked while the slider shows a
							// placeholder or nothing.
							if (this.allowTest)
							{
								this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].UpdateAttributes(DatapointAttributes.Value);
								this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].UpdateDescriptions();
								if ((this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value == "N/A") ||
									(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value == "NA") ||
									(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value == "--") ||
									string.IsNullOrEmpty(this.subscribedDatapoints[(int)TimingDatapointIndex.SliderVdsid].Value))
								{
									this.allowTest = false;
								}
							}

							StartTestEnabled = this.allowTest;

							break;

						// Slider
						case (int)TimingDatapointIndex.SliderVdsid:
							// Only whole numbers move the slider. A placeholder or a value such as
							// "12.5" fails the checks, and the slider keeps its last position.
							if ((e.Datapoint.Value != "N/A")
								&& (e.Datapoint.Value != "NA")
								&& (e.Datapoint.Value != "--"))
							{
								if (int.TryParse(e.Datapoint.Value, out int valueSlider))
								{
									SliderValue = valueSlider;
								}
							}

							break;

						// Progress
						case (int)TimingDatapointIndex.ProgressVdsid:
							// Progress uses the value with its unit; placeholders clear the text.
							if ((e.Datapoint.ValueWithUnit == "N/A") ||
								(e.Datapoint.ValueWithUnit == "NA") ||
								(e.Datapoint.ValueWithUnit == "--"))
							{
								ProgressText = string.Empty;
							}
							else
							{
								ProgressText = e.Datapoint.ValueWithUnit;
								// The first update containing the CompleteUpperCase text, compared
								// in upper case, is replaced by the completion text, which is also
								// appended once to the result description. Later updates show the
								// device's text again.
								if (e.Datapoint.ValueWithUnit.ToUpper().Contains(Resources.CompleteUpperCase))
								{
									if (!this.successfullDisplayed)
									{
										this.successfullDisplayed = true;
										ProgressText = BaseResources.TestCompleted;
										this.testResultsDescription += BaseResources.TestCompleted + System.Environment.NewLine;
									}
								}
							}

							break;
					}
				}
			}
		}

		#endregion

		#region <<< PluginViewModelBase overrides >>>

		/// <summary>
		/// Handles the Start Test button. Setting testStarted stops engine speed updates from
		/// re-enabling the button.
		/// </summary>
		protected override void OnStart()
		{
			this.testStarted = true;
			StartTestEnabled = false;
			ProgressText = string.Empty;

			// Send start test command
			string commandMsg = string.Format("{0:d}§", RunTestCommand);
			// Sends the run command; the format "{0:d}§" turns 207 into "207§".
			Module.SendMessageResponse((short)TestCommand.Command, commandMsg);

			// The result is created once and titled by the third subscribed datapoint's long
			// description.
			if (this.testResult == null)
			{
				this.testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
			}
		}


		/// <summary>
		/// Override for plugin base cleanup
		/// </summary>
		public override void Cleanup()
		{
			// The handler is detached and the datapoints unsubscribed before the result is stored,
			// so no further update changes it.
			DatapointReceived -= Module_DatapointReceived;

			// unsubscribe from datapoints
			UnsubscribeDatapoints(this.subscribedDatapoints);

			// The description holds the completion text only if a progress update reported
			// completion; otherwise it stays null.
			if (this.testResult != null)
			{
				this.testResult.ResultDescription = this.testResultsDescription;
				IVehicleHistoryStorage vehicleHistoryService = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
				vehicleHistoryService.AddTestResult(this.testResult);
			}

			// finish up base cleanup
			base.Cleanup();
		}
		#endregion
	}
}
