/*
 * Drives a screen that rewrites one injector's calibration code. A start-test message names the
 * datapoint to edit, and the user types a nine-character replacement. Start then sends that value
 * back to the module, together with the injector number taken from the datapoint's description.
 * ParseMessage walks a field array command by command. Its StartTest branch must run first,
 * because it sets Datapoint, changeParameter and the subscription that later success handling,
 * live value updates and Cleanup rely on. Success and failure replies are handled on the UI
 * thread, where success records the old and new values in vehicle history and quits.
 */
namespace Dorvodor.Hds.Plugin.Torlalor.ViewModel
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using CommonServiceLocator;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;

    /// <summary>
    /// The injector calibration view model.
    /// </summary>
    internal class TorlalorInjectorCalibrationViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Taken from the last run of digits in the datapoint's long description and sent with the
        /// new value when Start is pressed.
        /// </summary>
        private int injectorNumber;
        private string currentValue;
        private string newValue;
        private string errorMessage;
        /// <summary>
        /// Maximum input length read from the start-test message; changing it also resizes the
        /// input box.
        /// </summary>
        private int characterLimit;
        private int newValueSize;
        private string calibrationName;
        /// <summary>
        /// Built at StartTest with the current value as both old values; the new values are filled
        /// in only after the module confirms the update.
        /// </summary>
        private VehicleHistoryChangeParameter changeParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="TorlalorInjectorCalibrationViewModel" /> class.
        /// </summary>
        public TorlalorInjectorCalibrationViewModel()
        {
            // Design-time only: a long sample message lets the designer show how the error text
            // wraps.
            if (IsInDesignMode)
            {
                this.ErrorMessage = "A long long long  error message for testing whether the text wrapping configuration is able to handle super long message correctly.";
            }
        }

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value>The current value.</value>
        public string CurrentValue
        {
            get { return this.currentValue; }
            set { this.Set(ref this.currentValue, value); }
        }

        /// <summary>
        /// Gets or sets the name of the calibration.
        /// </summary>
        /// <value>The name of the calibration.</value>
        public string CalibrationName
        {
            get { return this.calibrationName; }
            set { this.Set(ref this.calibrationName, value); }
        }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public string NewValue
        {
            get
            {
                return this.newValue;
            }

            set
            {
                Set(ref this.newValue, value);

                // Only input of exactly nine characters enables Start; for example 'AB1234567'
                // enables it, while eight or ten characters disable it.
                if (value.Length != 9)
                {
                    StartTestEnabled = false;
                }
                else
                {
                    StartTestEnabled = true;
                }

                this.RaisePropertyChanged(() => StartTestEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.Set(ref this.errorMessage, value); }
        }

        /// <summary>
        /// Gets or sets the character limit.
        /// </summary>
        /// <value>The character limit.</value>
        public int CharacterLimit
        {
            get
            {
                return this.characterLimit;
            }

            set
            {
                // Set returns true only when the value actually changes, so the box is resized
                // only then; for example a limit of 20 gives 200, while a limit of 9 gives 90,
                // which NewValueSize raises to 150.
                if (Set(ref this.characterLimit, value))
                {
                    this.NewValueSize = 10 * value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the new value textbox size.
        /// </summary>
        public int NewValueSize
        {
            get { return this.newValueSize; }
            set
            {
                // Keeps the text box at least 150 wide, whatever limit arrives.
                value = Math.Max(150, value);
                Set(ref this.newValueSize, value);
            }
        }

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public override void ParseMessage(string[] fields)
        {
            // An empty array or an empty first field means there is nothing to process.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            // The index advances both through the reads inside each case and through the step at
            // the end of the body, so each command uses its own fields plus one more; an empty
            // field ends parsing early.
            for (int fieldIndex = 0; fieldIndex < fields.Length; )
            {
                if (string.IsNullOrEmpty(fields[fieldIndex]))
                {
                    return;
                }

                short command = Int16.Parse(fields[fieldIndex++]);

                switch (command)
                {
                    case (short)TestCommand.StartTest:
                        // The pre-increment skips the field right after the command. With the
                        // command at index 0, the datapoint id is read from 2, the parameter count
                        // from 3, the test id from 4 and the character limit from 5, and the loop
                        // then moves on to index 6.
                        uint datapointId = UInt32.Parse(fields[++fieldIndex]);
                        Datapoint = Module.CreateDatapoint(datapointId);
                        Datapoint.UpdateDescriptions();
                        Datapoint.UpdateAttributes(DatapointAttributes.Value);

                        // Descriptions and the value were refreshed just above, so the display,
                        // the injector number and the history record all see the module's current
                        // data.
                        this.CurrentValue = Datapoint.Value;
                        this.CalibrationName = Datapoint.LongDescription;
                        this.GetInjectorNumber(Datapoint.LongDescription);

                        int numberOfParam = int.Parse(fields[++fieldIndex]);
                        PopulateAssociatedParameters(numberOfParam);

                        int testId = int.Parse(fields[++fieldIndex]);
                        this.CharacterLimit = int.Parse(fields[++fieldIndex]);

                        // The handler keeps CurrentValue live while the screen is open; Cleanup
                        // removes the same handler and subscription.
                        Module.DatapointReceived += this.Module_DatapointReceived;
                        Module.SubscribeDatapoints(new System.Collections.Generic.List<IXvdsDatapoint> { Datapoint });
                        this.ErrorMessage = Dorvodor.Hds.Plugin.Torlalor.Properties.Resources.Enter9AlphaNumericNumbers;
                        // Start stays disabled until a nine-character value is typed.
                        StartTestEnabled = false;
                        this.changeParameter = new VehicleHistoryChangeParameter
                        {
                            Description = Datapoint.LongDescription,
                            EnglishOldValue = Datapoint.Value,
                            MetricOldValue = Datapoint.Value
                        };

                        break;
                    case (short)TestCommand.SuccessfulUpdate:
                        // Handled on the UI thread because it changes bound properties and closes
                        // the view.
                        DispatcherHelper.CheckBeginInvokeOnUI(
                            () =>
                            {
                                this.HandleUpdateSuccess();
                            });

                        break;
                    case (short)TestCommand.FailureUpdate:
                        // The failure text is the field right after the command.
                        string failureText = fields[fieldIndex];
                        DispatcherHelper.CheckBeginInvokeOnUI(
                            () =>
                            {
                                Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
                                // The error text is read before queuing, since the lambda runs
                                // later after the index has advanced.
                                this.ErrorMessage = failureText;
                            });

                        break;
                }

                // Steps over one further field. For SuccessfulUpdate and FailureUpdate this skips
                // the field after the command, so the next command is expected two positions on.
                fieldIndex++;
            }
        }

        /// <summary>
        /// Handles the successful update.
        /// </summary>
        private void HandleUpdateSuccess()
        {
            // Both buttons are disabled before the value is reread and stored, so neither can be
            // pressed again while the update is recorded and the view closes.
            this.StartTestEnabled = false;
            this.QuitTestEnabled = false;

            Datapoint.UpdateAttributes(DatapointAttributes.Value);
            // The typed value becomes both new values in the history entry. The old values were
            // captured at StartTest, so that message must have arrived first.
            this.changeParameter.EnglishNewValue = this.changeParameter.MetricNewValue = this.NewValue;

            ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddChangeParameter(this.changeParameter);
            Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
            this.OnQuit();
        }

        /// <summary>
        /// Gets the injector number from the datapoint long description.
        /// </summary>
        /// <param name="dpDescription">The datapoint description.</param>
        private void GetInjectorNumber(string dpDescription)
        {
            // Splitting on runs of non-digits leaves only digit groups, and the loop keeps the
            // last non-empty one. For example 'Injector 3 Trim' splits into '', '3', '' and yields
            // 3, and 'Cyl 2 Injector 4' yields 4. A description with no digits leaves the previous
            // number in place.
            string[] tokens = Regex.Split(dpDescription, @"\D+");

            if (tokens.Length < 1)
            {
                return;
            }

            foreach (var token in tokens)
            {
                if (!string.IsNullOrEmpty(token))
                {
                    this.injectorNumber = int.Parse(token);
                }
            }
        }

        /// <summary>
        /// Handles the DatapointReceived event of the Module control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DatapointReceivedEventArgs"/> instance containing the event data.</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Other subscribed datapoints are ignored; only the datapoint being calibrated updates
            // CurrentValue.
            if (e.Datapoint.Id == Datapoint.Id)
            {
                e.Datapoint.UpdateAttributes(DatapointAttributes.Value);
                this.CurrentValue = e.Datapoint.Value;
            }
        }

        /// <summary>
        /// Called when the test is started
        /// </summary> 
        protected override void OnStart()
        {
            StringBuilder buf = new StringBuilder();

            // The '§'-separated reply holds the Start command as its integer value, the injector
            // number and the typed value, each followed by a separator. For example injector 3 and
            // value 'AB1234567' give the command's number, then '§3§AB1234567§'.
            buf.AppendFormat(CultureInfo.InvariantCulture, "{0:d}§{1:d}§", TestCommand.Start, this.injectorNumber);
            buf.AppendFormat(CultureInfo.InvariantCulture, "{0}§", this.NewValue);

            // The busy notice stays up until a success or failure reply hides it.
            Messenger.Default.Send(new NotificationMessage<string>(Dorvodor.Hds.Plugin.Base.Properties.Resources.UpdatingParameterValue, "Show Busy Message"));

            Module.SendMessageResponse(0, buf.ToString());
        }

        /// <summary>
        /// Called when quitting the test
        /// </summary>
        public override void Cleanup()
        {
            // Undoes the event hookup and subscription made in the StartTest branch before the
            // base cleanup runs.
            Module.DatapointReceived -= this.Module_DatapointReceived;
            Module.UnsubscribeDatapoints(new System.Collections.Generic.List<IXvdsDatapoint> { Datapoint });
            base.Cleanup();
        }
    }
}
