using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Screen for changing a state datapoint picked from a list of enum values, with an optional
    /// numeric datapoint whose entry is range checked before the change is sent and logged to
    /// vehicle history.
    /// </summary>
    public class ChangeStateValueCalibrationViewModel : PluginViewModelBase
    {
        #region Private Members

        private IXvdsDatapoint numericCalDatapoint;

        private string strMinValue;

        private string strMaxValue;

        private bool enableSelected;

        private bool valueEntryEnabled;

        private bool stateSelectionEnabled;

        private string enteredValue;

        private string currentTimeValueWithUnit;

        private string testName;

        private EnumItem selectedEnum;

        private VehicleHistoryChangeParameter changeParameter;

        #endregion Private Members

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

        public string EnteredValue
        {
            get
            {
                return enteredValue;
            }

            set
            {
                // Clearing the text leaves StartTestEnabled as it was; only a non-empty entry
                // recomputes it.
                if (Set(ref enteredValue, value) && !string.IsNullOrEmpty(enteredValue))
                {
                    // Start is disabled only when the choice is Enable, the entry equals the
                    // numeric datapoint's current value and the state datapoint already reads
                    // Enable, so an unchanged request can't be resent.
                    StartTestEnabled = selectedEnum.Value.ToLower().Equals(BaseResources.Enable.ToLower()) && enteredValue.Equals(numericCalDatapoint.Value) && Datapoint.Value.ToLower().Equals(BaseResources.Enable.ToLower()) ? false : true;
                }
            }
        }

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

        public ObservableCollection<EnumItem> Enums { get; set; }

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
                    // Queued on the UI thread so command CanExecute checks rerun after the
                    // selection changes.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { CommandManager.InvalidateRequerySuggested(); });
                    EnableSelected = selectedEnum.Value.ToLower().Equals(BaseResources.Enable.ToLower());
                    // Start stays disabled only while both the current state and the new choice
                    // are Disable.
                    StartTestEnabled = Datapoint.ValueWithUnit.ToLower().Equals(BaseResources.Disable.ToLower()) && selectedEnum.Value.ToLower().Equals(BaseResources.Disable.ToLower()) ? false : true;
                }
            }
        }

        public override void ParseMessage(string[] fields)
        {
            int i = 0;

            // The first field is always the command number; parsing throws if it isn't a valid
            // Int16.
            var command = Int16.Parse(fields[i++]);
            switch (command)
            {
                case (short)TestCommand.StartSpecialTests:
                    HandleStartSpecialTestMessage(fields, ref i);
                    break;

                case (short)TestCommand.UpdateSuccess:
                    HandleUpdateSuccess();
                    break;

                // Command 217 has no named TestCommand member here; it re-enables Start, Quit and
                // value entry and takes the progress text from the next field.
                case 217:
                    StartTestEnabled = QuitTestEnabled = true;
                    string progress = fields[i];
                    ProgressText = progress;
                    ValueEntryEnabled = true;
                    break;
            }
        }

        private void HandleUpdateSuccess()
        {
            StartTestEnabled = false;
            QuitTestEnabled = false;
            StateSelectionEnabled = false;
            // Logging reads this datapoint's units, so the attribute update runs before the change
            // parameter is built.
            numericCalDatapoint.UpdateAttributes((DatapointAttributes)12288);
            changeParameter.EnglishNewValue = changeParameter.MetricNewValue = SelectedEnum.Value;
            if (!string.IsNullOrEmpty(EnteredValue))
            {
                // With identical units the value goes into both columns; otherwise only the column
                // for the module's current unit system gets it, since the entry was made in those
                // units.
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

            CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddChangeParameter(changeParameter);
            // Quitting only after the history write keeps the logged change from being lost when
            // the screen closes.
            OnQuit();
        }

        private void HandleStartSpecialTestMessage(string[] fields, ref int fieldIndex)
        {
            uint uniqueId;

            // Pre-increment skips the field after the command, so the datapoint id is read from
            // index 2.
            uniqueId = Convert.ToUInt32(fields[++fieldIndex], CultureInfo.InvariantCulture);

            Datapoint = Module.CreateDatapoint(uniqueId);
            Datapoint.UpdateDescriptions();
            TestName = Datapoint.LongDescription;
            Module.DatapointReceived += Module_DatapointReceived;

            // Skips one more field before the enum count.
            fieldIndex++;
            SetEnumCalibration(fields, ref fieldIndex);
            SetNumericCalibration(fields, ref fieldIndex);
        }

        private void SetEnumCalibration(string[] fields, ref int fieldIndex)
        {
            int enumCount = 0;

            // An empty count field means zero enum entries; the fields after it are still read as
            // the numeric section.
            if (!string.IsNullOrEmpty(fields[++fieldIndex]))
            {
                enumCount = Convert.ToInt32(fields[fieldIndex], CultureInfo.InvariantCulture);
            }

            Module.SubscribeDatapoints(new List<IXvdsDatapoint>() { Datapoint });
            Datapoint.UpdateAttributes((DatapointAttributes)3);
            Enums = new ObservableCollection<EnumItem>();
            for (int i = 0; i < enumCount; i++)
            {
                // Each enum entry uses two consecutive fields, id then value.
                string id = fields[++fieldIndex];
                string value = fields[++fieldIndex];
                // Entries with id "NA" or "N/A" still consume their two fields but are not
                // offered.
                if (id != "NA" && id != "N/A")
                {
                    Enums.Add(new EnumItem(value, id));
                }
            }

            StartTestEnabled = false;
            StateSelectionEnabled = true;
            // Preselects the item matching the current state; if none matches, SelectedEnum
            // becomes null and later reads of its Value throw.
            SelectedEnum = Enums.FirstOrDefault(en => en.Value.ToLower().Equals(Datapoint.ValueWithUnit.ToLower()));

            // Built here because SetNumericCalibration appends the numeric old value to these
            // strings, so this must run first.
            changeParameter = new VehicleHistoryChangeParameter()
            {
                Description = Datapoint.LongDescription,
                EnglishOldValue = Datapoint.Value,
                MetricOldValue = Datapoint.Value
            };

            RaisePropertyChanged(() => Enums);
        }

        private void SetNumericCalibration(string[] fields, ref int fieldIndex)
        {
            uint uniqueId = uint.Parse(fields[++fieldIndex]);

            numericCalDatapoint = Module.CreateDatapoint(uniqueId);
            // When the numeric datapoint can't be created, value entry stays off and the min/max
            // fields are not read.
            if (numericCalDatapoint != null)
            {
                ValueEntryEnabled = true;
                Module.SubscribeDatapoints(new List<IXvdsDatapoint>() { numericCalDatapoint });
                numericCalDatapoint.UpdateDescriptions();
                numericCalDatapoint.UpdateAttributes((DatapointAttributes)13824);
                numericCalDatapoint.UpdateAttributes((DatapointAttributes)3);
                strMinValue = fields[++fieldIndex];
                strMaxValue = fields[++fieldIndex];
                CurrentTimeValue = numericCalDatapoint.ValueWithUnit;

                // Old value is logged as "state / number unit" in each unit system.
                changeParameter.EnglishOldValue += " / " + numericCalDatapoint.EnglishValue + " " + numericCalDatapoint.EnglishUnits;
                changeParameter.MetricOldValue += " / " + numericCalDatapoint.MetricValue + " " + numericCalDatapoint.MetricUnits;
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            e.Datapoint.UpdateAttributes((DatapointAttributes)3);
            // Only the numeric datapoint drives the displayed value; every received datapoint
            // still gets its attributes updated.
            if (numericCalDatapoint != null && e.Datapoint.Id == numericCalDatapoint.Id)
            {
                CurrentTimeValue = numericCalDatapoint.ValueWithUnit;
            }
        }

        private bool CheckBounds()
        {
            try
            {
                // An empty or "N/A" limit disables the range check and any entry is accepted.
                if (strMinValue == string.Empty || strMinValue == "N/A" || strMaxValue == string.Empty || strMaxValue == "N/A")
                {
                    return true;
                }

                // Parses with the current culture, so "20,5" and "20.5" differ by locale; for
                // example min 0 and max 100 accept 100 and reject 100.1.
                double value = double.Parse(enteredValue);
                double max = double.Parse(strMaxValue);
                double min = double.Parse(strMinValue);

                return value >= min && value <= max ? true : false;
            }
            catch (FormatException)
            {
                // We need to catch the situation where we couldn't parse the strMaxValue to a double because it was in a different format than 20.0 or something.
                return false;
            }
        }

        public override void Cleanup()
        {
            Module.DatapointReceived -= new DatapointReceivedEventHandler(Module_DatapointReceived);
            Module.UnsubscribeDatapoints(Module.SubscribedDatapoints);
            base.Cleanup();
        }

        protected override void OnStart()
        {
            // Fields are joined with '§': state value, state id, then the numeric entry if one was
            // given.
            string stateParameter = selectedEnum.Value + "§" + selectedEnum.Id;

            if (!string.IsNullOrEmpty(enteredValue))
            {
                // An out-of-range value shows a warning and nothing is sent.
                if (!CheckBounds())
                {
                    DialogMessage MyDialog = new DialogMessage(BaseResources.InputOutOfRange, null)
                    {
                        Button = MessageBoxButton.OK,
                        Icon = MessageBoxImage.Exclamation,
                        Caption = Properties.Resources.Warning,
                    };
                    Messenger.Default.Send(MyDialog);
                    return;
                }

                stateParameter = stateParameter + "§" + enteredValue;
                // Value entry is locked once sent; command 217 unlocks it again.
                ValueEntryEnabled = false;
            }

            string message = string.Format("{0:d}§{1}", TestCommand.UpdateAttributes, stateParameter);

            Module.SendMessageResponse((short)0, message);
        }
    }
}
