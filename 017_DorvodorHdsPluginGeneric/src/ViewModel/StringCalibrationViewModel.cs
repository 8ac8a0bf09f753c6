namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Plugin.Base.Properties;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using CommonServiceLocator;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The ViewModel used by Calibration Plugins that contain only string values.
    /// </summary>
    public class StringCalibrationViewModel : PluginViewModelBase
    {
        private string currentValue;

        private string newValue = string.Empty;

        private string errorMessage;

        private int characterLimit;

        private int newValueSize;

        private string calibrationName;

        private VehicleHistoryChangeParameter changeParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringCalibrationViewModel"/> class.
        /// </summary>
        public StringCalibrationViewModel()
        {
            if (this.IsInDesignMode)
            {
                // Code runs in Blend --> create design time data.
                this.ErrorMessage = "A super long " +
                    " error message for testing whether the text wrapping configuration is able to handle super long message correctly.";
            }
        }


        /// <summary>
        /// Gets or sets the name of the string parameter currently selected
        /// </summary>
        public string CalibrationName
        {
            get
            {
                return this.calibrationName;
            }

            set
            {
                this.Set(ref this.calibrationName, value);
            }
        }

        /// <summary>
        /// Gets the value that contains the value read from the datapoint.
        /// </summary>
        /// <value>The datapoint value.</value>
        public string CurrentValue
        {
            get
            {
                return this.currentValue;
            }

            set
            {
                this.Set(ref this.currentValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the new string entered by the user to be sent to the vehicle
        /// </summary>
        public string NewValue
        {
            get
            {
                return this.newValue;
            }

            set
            {
                // For module 1450 the text is stored in upper case, which is the same module
                // CheckValue holds to an exact length.
                if (this.Datapoint.Module.ModuleId == 1450)
                {
                    this.Set(ref this.newValue, value.ToUpper());
                }
                else
                {
                    this.Set(ref this.newValue, value);
                }

                // Any edit clears the previous error, so a stale length or driver error is not
                // shown against new input.
                this.ErrorMessage = null;
            }
        }

        /// <summary>
        /// Gets or sets the error message to display to the user if something doesn't check out
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                this.Set(ref this.errorMessage, value);
            }
        }

        /// <summary>
        /// Gets the maximum number of characters that are allowable for the parameter we  are modifying
        /// </summary>
        public int CharacterLimit
        {
            get
            {
                return this.characterLimit;
            }

            set
            {
                if (this.Set(ref this.characterLimit, value))
                {
                    // Set returns true only when the limit changes, so the box width is recomputed
                    // only then, at 10 units per character.
                    this.NewValueSize = 10 * value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the text box made for entering the new value
        /// </summary>
        public int NewValueSize
        {
            get
            {
                return this.newValueSize;
            }

            set
            {
                // The entry box is never narrower than 150, even for a limit of 0 or a short limit
                // such as 5, which would give 50.
                value = Math.Max(150, value);
                this.Set(ref this.newValueSize, value);
            }
        }

        /// <summary>
        /// Parses the incoming message from the driver
        /// </summary>
        /// <param name="fields">the array of fields parsed from a line returned by the driver.</param>
        public override void ParseMessage(string[] fields)
        {
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int fieldIndex = 0;

            // The first field is the status code and selects the branch; the post-increment leaves
            // fieldIndex at 1, so the pre-increments below read fields 2, 3, 4 and 5 and field 1
            // is never read.
            TestDone testStatus = (TestDone)int.Parse(fields[fieldIndex++]);

            switch (testStatus)
            {
                //tests are set to Done when getting the test id, which for this test is the datapoint id that needs to be updated
                case TestDone.GetStringValue:
                    // Field 2 holds the datapoint id; uint.Parse throws if it is missing or not
                    // numeric, so a malformed GetStringValue line stops parsing here.
                    uint datapointId = uint.Parse(fields[++fieldIndex]);
                    this.Datapoint = this.Module.CreateDatapoint(datapointId);
                    this.Datapoint.UpdateDescriptions();
                    this.Datapoint.UpdateAttributes(DatapointAttributes.EnglishValue | DatapointAttributes.MetricValue
                        | DatapointAttributes.EnglishUnits | DatapointAttributes.MetricUnits);

                    this.CalibrationName = this.Datapoint.LongDescription;
                    this.CurrentValue = this.Datapoint.Value;

                    int parameterId = int.Parse(fields[++fieldIndex]);
                    this.PopulateAssociatedParameters(parameterId);

                    // Field 4 is parsed, which rejects a non-numeric line, but the value is not
                    // used afterwards.
                    int offset = int.Parse(fields[++fieldIndex]);
                    // Setting CharacterLimit also resizes the entry box through NewValueSize, so a
                    // limit of 8 gives a width of 80, raised to the 150 minimum.
                    this.CharacterLimit = int.Parse(fields[++fieldIndex]);

                    // The handler is attached each time a GetStringValue line arrives; Cleanup
                    // removes it only once, so a second such line would leave one handler
                    // attached.
                    this.Module.DatapointReceived += this.Module_DatapointReceived;
                    this.Module.SubscribeDatapoints(new List<IXvdsDatapoint> { this.Datapoint });

                    //instantiate the change parameter so that in the HandleUpdateSuccess method we can add it
                    this.changeParameter = new VehicleHistoryChangeParameter
                    {
                        Description = this.Datapoint.LongDescription,
                        EnglishOldValue = this.Datapoint.EnglishValue,
                        MetricOldValue = this.Datapoint.MetricValue,
                        EnglishUnits = this.Datapoint.EnglishUnits,
                        MetricUnits = this.Datapoint.MetricUnits,
                    };
                    break;

                case TestDone.SetStringValue:
                    // The driver's messages are marshalled to the UI thread because the success
                    // path updates bound properties and closes the plugin.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        this.HandleUpdateSuccess();
                    });
                    break;

                case TestDone.SetDidFailure:
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Input is re-enabled and the busy message hidden before the error is
                        // shown, undoing what OnStart set up for the attempt.
                        this.TestAcceptingInput = true;
                        Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
                        // fieldIndex is still 1 here, so the driver's error text is taken from the
                        // second field of the failure line.
                        this.ErrorMessage = fields[fieldIndex];
                    });
                    break;
            }
        }

        /// <summary>
        /// Handles the vehicle's acceptance of a new calibration value.
        /// The datapoint is refreshed with the new value and the change is recorded.
        /// </summary>
        private void HandleUpdateSuccess()
        {
            //now update the datapoint to contain the new value
            this.Datapoint.UpdateAttributes(DatapointAttributes.EnglishValue | DatapointAttributes.MetricValue);

            // These are read only after the refresh above, so they hold the vehicle's value after
            // the write rather than the cached old one.
            this.changeParameter.MetricNewValue = this.Datapoint.MetricValue;
            this.changeParameter.EnglishNewValue = this.Datapoint.EnglishValue;

            //add the change to our change tracking
            ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddChangeParameter(this.changeParameter);
            Messenger.Default.Send<NotificationMessage>(new NotificationMessage("Hide Busy Message"));

            // Quitting comes last so the change is stored and the busy message hidden before the
            // plugin closes.
            this.OnQuit();
        }

        /// <summary>
        /// Handles the DatapointReceived event of the Module control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Dorvodor.Xvds.DatapointReceivedEventArgs"/> instance containing the event data.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // The module raises this event for its subscribed datapoints, so the id check keeps
            // other datapoints from overwriting CurrentValue.
            if (e.Datapoint.Id == this.Datapoint.Id)
            {
                e.Datapoint.UpdateAttributes(DatapointAttributes.Value);
                this.CurrentValue = e.Datapoint.Value;
            }
        }

        /// <summary>
        /// validates the entered string before saving it to the vehicle by checking its length
        /// </summary>
        protected override void OnStart()
        {
            // On a length mismatch CheckValue has already set ErrorMessage, so returning here
            // leaves input enabled and sends nothing.
            if (!this.CheckValue())
            {
                return;
            }

            this.TestAcceptingInput = false;
            Messenger.Default.Send(new NotificationMessage<string>(Dorvodor.Hds.Plugin.Base.Properties.Resources.UpdatingParameterValue, "Show Busy Message"));

            //send the new value to the driver, which handles writing it to the vehicle
            this.Module.SendMessageResponse(0, string.Format("{0:d}§{1}§", TestCommand.StartTestButtonClicked, this.NewValue));
        }

        /// <summary>
        /// Checks the value to make sure it is an acceptable length
        /// </summary>
        /// <returns>True if the new value is valid or false if it is not</returns>
        private bool CheckValue()
        {
            // Only module 1450 must match the limit exactly, neither shorter nor longer; other
            // modules accept any length here.
            if (this.Datapoint.Module.ModuleId == 1450 && this.NewValue.Length != this.CharacterLimit)
            {
                this.ErrorMessage = Resources.IncorrectMessageLength;
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Remove the test specific things here, other things should be taken care of in the base class
        /// </summary>
        public override void Cleanup()
        {
            // Unhooking before the base cleanup stops live updates from reaching this view model
            // once it is torn down.
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            this.Module.UnsubscribeDatapoints(new List<IXvdsDatapoint> { this.Datapoint });
            base.Cleanup();
        }
    }
}
