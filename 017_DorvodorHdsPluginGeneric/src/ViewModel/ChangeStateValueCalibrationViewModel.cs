/*
 * Drives a screen where a technician sets a vehicle setting to one of several states and may also
 * send a bounded numeric value. Command messages arrive through ParseMessage as string arrays. A
 * start message creates and subscribes the state datapoint, builds the state list from id/value
 * pairs, and may create a numeric datapoint with min and max bounds. It also records the old
 * values in changeParameter. OnStart checks the bounds and sends the request as "§"-separated
 * fields. A success reply completes changeParameter, stores it in the vehicle history and quits; a
 * failure reply shows a dialog and re-enables input.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Provides a view model for change state value calibration.
    /// </summary>
    public class ChangeStateValueCalibrationViewModel : PluginViewModelBase
    {
        #region Constants

        #endregion

        #region Fields

        /// <summary>
        /// Optional second datapoint holding the numeric value. It stays null when
        /// Module.CreateDatapoint returns null, and then value entry stays disabled and no bounds
        /// are read.
        /// </summary>
        private IXvdsDatapoint numericCalDatapoint;

        /// <summary>
        /// Bound strings exactly as received. An empty string or "N/A" in either one makes
        /// CheckBounds accept any value.
        /// </summary>
        private string strMinValue;

        private string strMaxValue;

        private bool enableSelected;

        private bool valueEntryEnabled;

        private bool stateSelectionEnabled;

        /// <summary>
        /// Set only by HandleUpdateSuccess and read by Cleanup to decide whether to wait before
        /// unsubscribing.
        /// </summary>
        private bool calibrationUpdateSuccessful;

        private string enteredValue;

        private string currentTimeValueWithUnit;

        private string testName;

        private EnumItem selectedEnum;

        /// <summary>
        /// Vehicle history entry. SetEnumCalibration creates it with the old values,
        /// SetNumericCalibration appends the old numeric value, and HandleUpdateSuccess fills in
        /// the new values before storing it.
        /// </summary>
        private VehicleHistoryChangeParameter changeParameter;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether [enable is selected].
        /// </summary>
        public bool EnableSelected
        {
            get
            {
                return enableSelected;
            }

            set
            {
                Set(ref enableSelected, value);
            }
        }

        /// <summary>
        /// Gets or sets whether [value entry enabled].
        /// </summary>
        public bool ValueEntryEnabled
        {
            get
            {
                return valueEntryEnabled;
            }

            set
            {
                Set(ref valueEntryEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets whether [state selection enabled].
        /// </summary>
        public bool StateSelectionEnabled
        {
            get
            {
                return stateSelectionEnabled;
            }

            set
            {
                Set(ref stateSelectionEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the entered numerical value.
        /// </summary>
        public string EnteredValue
        {
            get
            {
                return enteredValue;
            }

            set
            {
                // Set returns true only when the text actually changes, so retyping the same value
                // does not recompute StartTestEnabled.
                if (Set(ref enteredValue, value))
                {
                    if (!string.IsNullOrEmpty(enteredValue))
                    {
                        // Start is disabled only when nothing would change: the selected state and
                        // the current reading are both Enable (compared case-insensitively), and
                        // the typed text exactly equals the numeric datapoint's current Value
                        // string. Start stays disabled while no state is selected. This needs
                        // numericCalDatapoint to be set already.
                        StartTestEnabled = selectedEnum != null && !(selectedEnum.Value.ToLower().Equals(Base.Properties.Resources.Enable.ToLower()) &&
                                             enteredValue.Equals(numericCalDatapoint.Value) &&
                                             Datapoint.Value.ToLower().Equals(Base.Properties.Resources.Enable.ToLower()));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the current time value.
        /// </summary>
        /// <value>The current time value.</value>
        /// <remarks>
        /// If a time value datapoint is present, the current time value string is returned.  Otherwise, an empty string is returned.
        /// </remarks>
        public string CurrentTimeValue
        {
            get
            {
                return currentTimeValueWithUnit;
            }

            set
            {
                Set(ref currentTimeValueWithUnit, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of this test view model.
        /// </summary>
        public string TestName
        {
            get
            {
                return testName;
            }

            set
            {
                Set(ref testName, value);
            }
        }

        /// <summary>
        /// Gets the options for this plugin's state value calibration.
        /// </summary>
        public ObservableCollection<EnumItem> Enums { get; set; }

        /// <summary>
        /// Gets or sets the currently selected enum item value.
        /// </summary>
        public EnumItem SelectedEnum
        {
            get
            {
                return selectedEnum;
            }

            set
            {
                if (Set(ref selectedEnum, value))
                {
                    // Command CanExecute states depend on the selection, so the requery is raised
                    // on the UI thread whichever thread set the property.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CommandManager.InvalidateRequerySuggested();
                    });

                    // EnableSelected follows the selection. It is true only when the chosen
                    // state's value equals the Enable resource, ignoring case.
                    EnableSelected = selectedEnum.Value.ToLower().Equals(Base.Properties.Resources.Enable.ToLower());
                    // Start is blocked only when the datapoint already reads Disable and Disable
                    // is selected again. Every other combination, including Enable over Enable,
                    // leaves Start enabled here.
                    StartTestEnabled = !(Datapoint.ValueWithUnit.ToLower().Equals(Base.Properties.Resources.Disable.ToLower()) &&
                                         selectedEnum.Value.ToLower().Equals(Base.Properties.Resources.Disable.ToLower()));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="fields">The fields to parse.</param>
        public override void ParseMessage(string[] fields)
        {
            int fieldIndex = 0;

            // The command code is in field 0, and the post-increment leaves fieldIndex at 1 for
            // the handlers. Codes not listed are ignored, and a non-numeric field 0 makes
            // Int16.Parse throw.
            switch (Int16.Parse(fields[fieldIndex++]))
            {
                case (short)TestCommand.StartTest:
                    HandleStartSpecialTestMessage(fields, ref fieldIndex);
                    break;
                case (short)TestCommand.UpdateSuccess:
                    HandleUpdateSuccess();
                    break;
                case (short)TestCommand.UpdateFailure:
                    HandleUpdateFailure(fields, ref fieldIndex);
                    break;
            }
        }

        /// <summary>
        /// Handles update result is successful.
        /// </summary>
        private void HandleUpdateSuccess()
        {
            // Start, Quit and state selection are turned off so nothing can be sent again while
            // the result is stored and the screen closes.
            StartTestEnabled = false;
            QuitTestEnabled = false;
            StateSelectionEnabled = false;
            calibrationUpdateSuccessful = true;
            // The new value starts as the chosen state's value, the same for both unit systems.
            changeParameter.EnglishNewValue = changeParameter.MetricNewValue = SelectedEnum.Value;

            if (!string.IsNullOrEmpty(EnteredValue) && numericCalDatapoint != null)
            {
                // Unit attributes are refreshed so the unit strings appended below are current.
                numericCalDatapoint.UpdateAttributes(Xvds.DatapointAttributes.EnglishValue | Xvds.DatapointAttributes.MetricValue);
                // When both unit systems use the same unit, both strings get the numeric part.
                // Otherwise only the string for Module.UnitType gets it, and the other keeps just
                // the state. For example, "Enable" with EnteredValue "30" and units "min" becomes
                // "Enable / 30 min".
                if (numericCalDatapoint.EnglishUnits == numericCalDatapoint.MetricUnits)
                {
                    changeParameter.EnglishNewValue += " / " + EnteredValue + " " + numericCalDatapoint.EnglishUnits;
                    changeParameter.MetricNewValue += " / " + EnteredValue + " " + numericCalDatapoint.MetricUnits;
                }
                else if (Module.UnitType == UnitType.English)
                {
                    changeParameter.EnglishNewValue += " / " + EnteredValue + " " + numericCalDatapoint.EnglishUnits;
                }
                else
                {
                    changeParameter.MetricNewValue += " / " + EnteredValue + " " + numericCalDatapoint.MetricUnits;
                }
            }

            // The completed change entry goes to the vehicle history service before the screen
            // quits.
            ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddChangeParameter(changeParameter);

            Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));

            OnQuit();
        }

        /// <summary>
        /// Handles the update result is failed.
        /// </summary>
        /// <param name="fields">The display.</param>
        /// <param name="fieldIndex">The field index.</param>
        private void HandleUpdateFailure(string[] fields, ref int fieldIndex)
        {
            // The failure reply carries three fields after the command: the status text, then
            // integers that are cast to MessageBoxButton and MessageBoxImage.
            string status = fields[fieldIndex++];
            int buttons = Convert.ToInt32(fields[fieldIndex++]);
            int icon = Convert.ToInt32(fields[fieldIndex++]);

            // The busy message is hidden and the dialog is sent on the UI thread because
            // ParseMessage may run on another thread.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                TestAcceptingInput = true;
                Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
                Messenger.Default.Send(new DialogMessage(status, null)
                {
                    Button = (MessageBoxButton)buttons,
                    Icon = (MessageBoxImage)icon
                });
            });

            // Start, Quit and value entry are re-enabled so the technician can correct the input
            // and try again.
            StartTestEnabled = QuitTestEnabled = true;
            ValueEntryEnabled = true;
        }

        /// <summary>
        /// Handles the start special test message.
        /// </summary>
        /// <param name="fields">The message content.</param>
        /// <param name="fieldIndex">Index of the message.</param>
        private void HandleStartSpecialTestMessage(string[] fields, ref int fieldIndex)
        {
            // Layout read from here: fields[2] is the state datapoint id and field 1 is skipped.
            // Field 3 is also skipped and fields[4] is the pair count, followed by id/value pairs,
            // then the numeric datapoint id, min and max. For example, with a count of 2 the pairs
            // are at 5–8 and the numeric id, min and max are at 9, 10 and 11.
            Datapoint = Module.CreateDatapoint(Convert.ToUInt32(fields[++fieldIndex], CultureInfo.InvariantCulture));
            Datapoint.UpdateDescriptions();
            TestName = Datapoint.LongDescription;

            // Live datapoint updates refresh CurrentTimeValue until Cleanup detaches this handler.
            Module.DatapointReceived += Module_DatapointReceived;

            // Skips field 3 so the pre-increment in SetEnumCalibration reads the count at field 4.
            fieldIndex++;
            SetEnumCalibration(fields, ref fieldIndex);
            SetNumericCalibration(fields, ref fieldIndex);
        }

        private void SetEnumCalibration(string[] fields, ref int fieldIndex)
        {
            int enumCalibrationValues = 0;
            // An empty count field means zero states. No pairs are consumed and the numeric id is
            // read from the next field.
            if (!string.IsNullOrEmpty(fields[++fieldIndex]))
            {
                enumCalibrationValues = Convert.ToInt32(fields[fieldIndex], CultureInfo.InvariantCulture);
            }

            // The datapoint is subscribed and its value and strings are refreshed before the list
            // is built, because the preselection below compares against ValueWithUnit.
            Module.SubscribeDatapoints(new List<IXvdsDatapoint>() { Datapoint });
            Datapoint.UpdateAttributes(Xvds.DatapointAttributes.Value | Xvds.DatapointAttributes.Units);

            Enums = new ObservableCollection<EnumItem>();
            for (int i = 0; i < enumCalibrationValues; i++)
            {
                // Both fields of a pair are always consumed, so the index stays aligned even when
                // a pair is dropped.
                string id = fields[++fieldIndex];
                string value = fields[++fieldIndex];

                // Pairs whose id is "NA" or "N/A" are not offered as choices.
                if (!id.Equals("NA") && !id.Equals("N/A"))
                {
                    Enums.Add(new EnumItem(value, id));
                }
            }

            StartTestEnabled = false;
            StateSelectionEnabled = true;
            // Preselects the state whose value matches the current reading, ignoring case. If none
            // matches, SelectedEnum is null.
            SelectedEnum = Enums.FirstOrDefault(en => en.Value.ToLower().Equals(Datapoint.ValueWithUnit.ToLower()));

            // Both old values start as the raw datapoint value. A numeric part is appended later
            // if a numeric datapoint exists.
            changeParameter = new VehicleHistory.Data.VehicleHistoryChangeParameter()
            {
                Description = Datapoint.LongDescription,
                EnglishOldValue = Datapoint.Value,
                MetricOldValue = Datapoint.Value
            };

            // Enums is a plain auto-property replaced with a new collection, so the binding is
            // notified by hand.
            RaisePropertyChanged(() => Enums);
        }

        private void SetNumericCalibration(string[] fields, ref int fieldIndex)
        {
            // The id field is always consumed. Min and max are read only when the datapoint is
            // created.
            uint numCalDatapointId = uint.Parse(fields[++fieldIndex]);
            numericCalDatapoint = Module.CreateDatapoint(numCalDatapointId);
            if (numericCalDatapoint != null)
            {
                ValueEntryEnabled = true;
                Module.SubscribeDatapoints(new List<IXvdsDatapoint>() { numericCalDatapoint });
                numericCalDatapoint.UpdateDescriptions();
                numericCalDatapoint.UpdateAttributes(Xvds.DatapointAttributes.EnglishValue | Xvds.DatapointAttributes.MetricValue | Xvds.DatapointAttributes.EnglishUnits | Xvds.DatapointAttributes.MetricUnits);
                numericCalDatapoint.UpdateAttributes(Xvds.DatapointAttributes.Value | Xvds.DatapointAttributes.Units);

                // Bounds are kept as strings. CheckBounds parses them only when a value is sent.
                strMinValue = fields[++fieldIndex];
                strMaxValue = fields[++fieldIndex];

                CurrentTimeValue = numericCalDatapoint.ValueWithUnit;

                // Appends the current numeric value to the old values, for example "Enable"
                // becomes "Enable / 20 min".
                changeParameter.EnglishOldValue += " / " + numericCalDatapoint.EnglishValue + " " + numericCalDatapoint.EnglishUnits;
                changeParameter.MetricOldValue += " / " + numericCalDatapoint.MetricValue + " " + numericCalDatapoint.MetricUnits;
            }
        }

        /// <summary>
        /// Handles the DatapointReceived event of the Module control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Xvds.DatapointReceivedEventArgs"/> instance containing the event data.</param>
        private void Module_DatapointReceived(object sender, Xvds.DatapointReceivedEventArgs e)
        {
            // Events without a datapoint are ignored.
            if (e.Datapoint == null)
            {
                return;
            }

            try
            {
                e.Datapoint.UpdateAttributes(Xvds.DatapointAttributes.Value | Xvds.DatapointAttributes.Units);
                // Every arriving datapoint is refreshed, but only the numeric one updates the
                // displayed value.
                if (e.Datapoint.Id == numericCalDatapoint.Id)
                {
                    CurrentTimeValue = numericCalDatapoint.ValueWithUnit;
                }
            }
            catch (Exception)
            {
                // When there is no numeric datapoint, the Id comparison above throws and the
                // display falls back to "0 min". Other exceptions leave the display unchanged.
                if (numericCalDatapoint == null)
                {
                    CurrentTimeValue = "0 min";
                }
            }
        }

        /// <summary>
        /// Check the bounds of the user input
        /// </summary>
        /// <returns></returns>
        private bool CheckBounds()
        {
            // Check the bounds of the user input
            try
            {
                // A missing bound in either position skips the check entirely, so any entered text
                // passes without being parsed.
                if ((strMinValue == string.Empty || strMinValue == "N/A") || (strMaxValue == string.Empty || strMaxValue == "N/A"))
                {
                    return true;
                }

                // The entered value follows the machine's culture, the bounds from the message are
                // invariant (a dot as decimal separator).
                double valNum = double.Parse(enteredValue);
                double valMax = double.Parse(strMaxValue, CultureInfo.InvariantCulture);
                double valMin = double.Parse(strMinValue, CultureInfo.InvariantCulture);

                // Both ends are inclusive. With min 10 and max 60, 10 and 60 pass, 61 fails, and
                // "abc" fails through the FormatException below.
                return (valNum >= valMin && valNum <= valMax);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// A chance to finalized and cleanup the view model.
        /// </summary>
        public override void Cleanup()
        {
            // For module id 1475, and only after a successful update, there is a two-second
            // blocking wait before the datapoints are released.
            if (Module.ModuleId == 1475 && calibrationUpdateSuccessful)
            {
                Thread.Sleep(2000);
            }

            // The handler is detached before unsubscribing so no update reaches this view model
            // while it is being torn down.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.UnsubscribeDatapoints(Module.SubscribedDatapoints);

            base.Cleanup();
        }

        /// <summary>
        /// Tell the application to begin processing.
        /// </summary>
        protected override void OnStart()
        {
            // The request starts as "value§id" of the chosen state. selectedEnum must be set, or
            // this line throws.
            string param = selectedEnum.Value + "§" + selectedEnum.Id;

            if (!string.IsNullOrEmpty(enteredValue))
            {
                // An out-of-range or unparsable value shows a warning and returns before anything
                // is sent or the busy message is shown.
                if (!CheckBounds())
                {
                    DialogMessage dialogMessage = new DialogMessage(Base.Properties.Resources.InputOutOfRange, null)
                    {
                        Button = MessageBoxButton.OK,
                        Icon = MessageBoxImage.Exclamation,
                        Caption = Generic.Properties.Resources.Warning
                    };
                    Messenger.Default.Send(dialogMessage);
                    return;
                }

                param += "§" + enteredValue;
                // Value entry stays locked until a failure reply turns it back on.
                ValueEntryEnabled = false;
            }

            Messenger.Default.Send(new NotificationMessage<string>(Base.Properties.Resources.UpdatingParameterValue, "Show Busy Message"));

            // "{0:d}" writes the command as its numeric value. For example, state "Enable" with id
            // "1" and value "30" sends "<StartSpecialTest number>§Enable§1§30".
            string message = string.Format("{0:d}§{1}", TestCommand.StartSpecialTest, param);
            Module.SendMessageResponse((short)0, message);
        }

        #endregion
    }
}
