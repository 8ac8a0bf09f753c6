/*
 * Shows a live throttle reading, its status text and a 0 to 100 progress bar for the throttle
 * position test. ParseMessage takes the device's field array and, on the Start command,
 * HandleStartTestCommand reads the datapoint IDs, creates and subscribes the datapoints and hooks
 * Module_DatapointReceived. From then on that handler pushes each new value into the bound
 * properties. OnStart only creates the vehicle history result. Cleanup unhooks the handler,
 * unsubscribes the same subscribedDatapoints list and stores the result if one was created.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using static Dorvodor.Hds.Plugin.Caterpillar.Module;
using System.Windows;
using Dorvodor.Hds.Plugin.Base.View;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
	/// <summary>
	/// This class contains properties that the main View can data bind to.
	/// <para>You can also use Blend to data bind with the tool's support.</para>
	/// <para>See http://www.galasoft.ch/mvvm/getstarted/ for more information.</para>
	/// </summary>
	public class ThrottlePositionViewModel : PluginViewModelBase
	{
		#region <<< Fields >>>

		/// <summary>
		/// Throttle data value
		/// </summary>
		private string dataValue;

		/// <summary>
		/// Throttle data title
		/// </summary>
		private string dataText;

		/// <summary>
		/// List of subscibed datapoints
		/// </summary>
		private List<IXvdsDatapoint> subscribedDatapoints;

		/// <summary>
		/// Throttle status value
		/// </summary>
		private string status;

		/// <summary>
		/// Throttle status title
		/// </summary>
		private string statusText;

		/// <summary>
		/// Throttle status datapoint
		/// </summary>
		private IXvdsDatapoint datapointStatus;

		/// <summary>
		/// VehicleHistory test result object.
		/// </summary>
		private VehicleHistoryTestResult testResult = null;

		/// <summary>
		/// Progress bar visible
		/// </summary>
		private Visibility progressBarVisible;

		/// <summary>
		/// Progress bar minimum
		/// </summary>
		private int progressBarMinimum;

		/// <summary>
		/// Progress bar maximum
		/// </summary>
		private int progressBarMaximum;

		/// <summary>
		/// Progress bar value
		/// </summary>
		private double progressBarValue;

		#endregion

		#region <<< Constructor >>>

		/// <summary>
		/// Initializes a new instance of the ThrottlePositionViewModel class.
		/// </summary>
		public ThrottlePositionViewModel()
			: base()
		{
			// The bar spans 0 to 100, so a throttle value such as 37.5 is used as the bar position
			// directly.
			ProgressBarVisible = Visibility.Visible;
			ProgressBarMinimum = 0;
			ProgressBarMaximum = 100;
			ProgressBarValue = 0;

			// Initialize the subscribed datapoints
			this.subscribedDatapoints = new List<IXvdsDatapoint>();

			// disable the Start Test button
			this.StartTestEnabled = false;

			// Sample values for the designer only. DispatcherHelper is initialized so its
			// dispatcher is set when the designer builds this view model.
			if (IsInDesignModeStatic)
			{
				DispatcherHelper.Initialize();
				StatusText = "Status";
				StatusValue = "No communication";
				DataText = "Data:";
				DataValue = "100.00";
				ProgressText = "Just to show something";
			}
		}

		#endregion

		#region <<< Public Properties >>>

		/// <summary>
		/// Text of throttle status
		/// </summary>
		public string StatusText
		{
			get { return this.statusText; }

			set
			{
				// MVVM Light's Set stores the value and raises PropertyChanged only when it
				// differs from the current one. The other properties here follow the same pattern.
				Set<string>("StatusText", ref this.statusText, value);
			}
		}

		/// <summary>
		/// Value of throttle status
		/// </summary>
		public string StatusValue
		{
			get { return this.status; }

			set
			{
				Set<string>("StatusValue", ref this.status, value);
			}
		}

		/// <summary>
		/// Title of throttle data
		/// </summary>
		public string DataText
		{
			get { return this.dataText; }

			set
			{
				Set<string>("DataText", ref this.dataText, value);
			}
		}

		/// <summary>
		/// Value of throttle data
		/// </summary>
		public string DataValue
		{
			get { return this.dataValue; }

			set
			{
				Set<string>("DataValue", ref this.dataValue, value);
			}
		}

		/// <summary>
		/// Shows or hides the throttle progress bar; the constructor makes it visible.
		/// </summary>
		public Visibility ProgressBarVisible
		{ get { return this.progressBarVisible; }

			set { Set<Visibility>("ProgressBarVisible", ref this.progressBarVisible, value); }
		}

		/// <summary>
		/// Lower bound of the progress bar, set to 0 by the constructor.
		/// </summary>
		public int ProgressBarMinimum
		{
			get { return this.progressBarMinimum; }

			set { Set("ProgressBarMinimum", ref this.progressBarMinimum, value); }
		}

		/// <summary>
		/// Upper bound of the progress bar, set to 100 by the constructor.
		/// </summary>
		public int ProgressBarMaximum
		{
			get { return this.progressBarMaximum; }

			set { Set("ProgressBarMaximum", ref this.progressBarMaximum, value); }
		}

		/// <summary>
		/// Bar position. It is taken from the throttle datapoint whenever its value parses as a
		/// number; otherwise the last position stays.
		/// </summary>
		public double ProgressBarValue
		{
			get { return this.progressBarValue; }

			set { Set("ProgressBarValue", ref this.progressBarValue, value); }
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
			// An empty array or an empty first field is ignored. Otherwise the first field must be
			// an integer command ID, or Int32.Parse throws.
			if ((fields.Length == 0)
				|| string.IsNullOrEmpty(fields[0]))
			{
				return;
			}

			int index = 0;
			int cmd = Int32.Parse(fields[index++]);

			// Only the Start command is handled; every other command is dropped.
			if (cmd == (int)TestCommand.Start)
			{
				HandleStartTestCommand(ref index, fields);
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
			// Process Cktype
			index++;

			// Field layout after the command is: cktype, throttle VDS ID, data title, two ktype
			// fields, status VDS ID. For example, {cmd, "c", "1200", "Throttle  ", "k1", "k2",
			// "1300"} gives DataText "Throttle:" and a status datapoint with ID 1300. uint.Parse
			// throws on a missing or non-numeric ID.
			uint vdsid;

			// Process throttle data datapoint
			vdsid = uint.Parse(fields[index++]);
			// The throttle datapoint goes into the base Datapoint property, which
			// Module_DatapointReceived and OnStart read later.
			Datapoint = CreateDatapoint(vdsid);
			this.Datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
			this.Datapoint.UpdateDescriptions();
			DataValue = this.Datapoint.ValueWithUnit;
			// The Contains check keeps the throttle datapoint from being listed twice.
			if (!SubscribedDatapoints.Contains(this.Datapoint))
			{
				this.subscribedDatapoints.Add(this.Datapoint);
			}

			// set up the progress bar
			if (double.TryParse(Datapoint.Value, out double datapointValue))
			{
				ProgressBarValue = datapointValue;
			}

			// Process data title
			DataText = fields[index++].TrimEnd((char[])null) + ":";

			// Process Ktype, and ignore
			index += 2;

			// Process throttle status datapoint
			vdsid = uint.Parse(fields[index++]);
			// The status datapoint's long description becomes the status title, and its value,
			// without units, becomes the status text.
			this.datapointStatus = CreateDatapoint(vdsid);
			this.datapointStatus.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
			this.datapointStatus.UpdateDescriptions();
			StatusText = this.datapointStatus.LongDescription + ":";
			StatusValue = this.datapointStatus.Value;
			subscribedDatapoints.Add(this.datapointStatus);

			// Engine speed is looked up by its Udi ID and subscribed only if found.
			// Module_DatapointReceived has no branch for it, so its updates change no property
			// here.
			IXvdsDatapoint datapoint = GetDatapoint(Udi.EngineSpeed);
			if (datapoint != null)
			{
				datapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
				this.subscribedDatapoints.Add(datapoint);
			}

			// The handler is attached before subscribing, so updates raised once the subscription
			// begins reach it.
			DatapointReceived += Module_DatapointReceived;

			SubscribeDatapoints(this.subscribedDatapoints);
		}

		/// <summary>
		/// Handles Datapoint received event.
		/// </summary>
		/// <param name="sender">Object sender</param>
		/// <param name="e">Event args</param>
		private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			// Updates are matched by ID. The throttle branch refreshes the value and, when it
			// parses as a number, the progress bar too.
			if (e.Datapoint.Id == this.Datapoint.Id)
			{
				this.Datapoint.UpdateAttributes(DatapointAttributes.Value);
				DataValue = this.Datapoint.Value;

				if (double.TryParse(Datapoint.Value, out double datapointValue))
				{
					ProgressBarValue = datapointValue;
				}
			}
			else if (e.Datapoint.Id == this.datapointStatus.Id)
			{
				// The status branch refreshes only the value, so the title set at start stays.
				this.datapointStatus.UpdateAttributes(DatapointAttributes.Value);
				StatusValue = this.datapointStatus.Value;
			}
		}

		#endregion

		#region <<< PluginViewModelBase overrides >>>

		/// <summary>
		/// Overrides the PluginViewModelBase callback to handle the Start Test button press
		/// </summary>
		protected override void OnStart()
		{
			// The result is created once and titled by the throttle datapoint's long description,
			// so pressing Start again reuses it. Datapoint must already have been set by
			// HandleStartTestCommand.
			if (this.testResult == null)
			{
				this.testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
			}
		}

		/// <summary>
		/// Override for plugin base cleanup.
		/// </summary>
		public override void Cleanup()
		{
			// Detaching the handler first keeps later updates from reaching this view model while
			// it is torn down.
			DatapointReceived -= Module_DatapointReceived;

			UnsubscribeDatapoints(this.subscribedDatapoints);

			// A result exists only if OnStart ran. It is recorded with the base plugin's
			// completion text and stored through the vehicle history service from the service
			// locator.
			if (this.testResult != null)
			{
				this.testResult.ResultDescription = Resources.TestCompleted + Environment.NewLine;
				IVehicleHistoryStorage vehicleHistoryService = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
				vehicleHistoryService.AddTestResult(this.testResult);
			}

			// The base cleanup runs last, after this class has released its own datapoints.
			base.Cleanup();
		}
		#endregion
	}
}
