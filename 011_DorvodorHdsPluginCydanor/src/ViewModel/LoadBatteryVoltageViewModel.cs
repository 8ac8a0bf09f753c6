/*
 * View model for a battery voltage load test. ParseMessage walks a flat array of numeric commands,
 * each followed by its arguments. It handles datapoint setup (201) and the exit message (210)
 * itself and passes other commands to ProcessWorkItem, which updates button states, texts and
 * voltages. OnStart creates the test record once. OnQuit can show a timed busy message, then saves
 * the initial and end voltages to vehicle history if a test was started.
 */
using System;
using System.Globalization;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Cydanor.Properties;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Plugin.Cydanor.ViewModel
{
    /// <summary>
    /// Provides a view model that accepts values for display along with different actions
    /// in response to user commands.
    /// </summary>
    public class LoadBatteryVoltageViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Both voltages hold the raw text with " V" appended, as shown and as written into the
        /// saved description.
        /// </summary>
        private string _initialValueWithUnit;
        private string _endValueWithUnit;

        /// <summary>
        /// Appended to rather than replaced on each recorded quit, so earlier lines are kept in the
        /// stored description.
        /// </summary>
        private string _testResultDescription = String.Empty;
        private bool _testInProgress = false;
        public string MessageExit { get; set; } = String.Empty;
        /// <summary>
        /// Cleared after the low-voltage dialog, so that dialog appears at most once per instance.
        /// </summary>
        public bool DisplayVoltageLow { get; set; } = true;
        /// <summary>
        /// Created on the first start and reused on later starts.
        /// </summary>
        private VehicleHistoryTestResult _testResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadBatteryVoltageViewModel"/> class.
        /// </summary>
        public LoadBatteryVoltageViewModel()
        {
            QuitTestEnabled = true;
            StartTestEnabled = true;
            TestAcceptingInput = true;            

            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                EndValueWithUnit = "14.0 V";
                InitialValueWithUnit = "14.0 V";

                ProgressText = "Click Start to begin.";
                StartText = "Start";
                QuitText = "Quit";
            }
        }

        public string InitialValueWithUnit
        {
            get => _initialValueWithUnit;
            set => Set( ref _initialValueWithUnit, value );
        }

        public string EndValueWithUnit
        {
            get => _endValueWithUnit;
            set => Set( ref _endValueWithUnit, value );
        }

        public bool DisplayOnExit { get; set; }

        public int LifeTimeExit { get; set; }

        /// <summary>
        /// Parses the given response from the plugin into the appropriate fields.
        /// </summary>
        /// <param name="fields"> The response to be parsed. </param>
        public override void ParseMessage(string[] fields)
        {
            // The loop header does not advance i; each case moves i past its own arguments.
            // Parsing stops at the first field that is not an integer.
            for (int i = 0; i < fields.Length;)
            {
                if (!int.TryParse(fields[i++], out var cmd))
                    break;
                switch (cmd)
                {
                    //datalist
                    case 201:
                        // Layout: cmd, one skipped field, udi, association count, three fields per
                        // association, one trailing field. Example: with count 2, i goes 1, 2, 3,
                        // 4, then 10, and ends at 11.
                        i++;
                        var udi = UInt32.Parse(fields[i++]);
                        Datapoint = Module.CreateDatapoint(udi);
                        // Attributes and descriptions are loaded here because OnStart later reads
                        // Datapoint.LongDescription.
                        Datapoint.UpdateAttributes(Xvds.DatapointAttributes.All);
                        Datapoint.UpdateDescriptions();

                        var assocnumber = int.Parse(fields[i++]);
                        i = i + (assocnumber * 3);
                        PopulateAssociatedParameters(0);
                        i++;
                        break;
                    //exit on first error
                    case 210: 
                        // Layout: cmd, one skipped field, message, delay in milliseconds, then
                        // three skipped fields.
                        i++; 
                        DisplayOnExit = true;
                        MessageExit = fields[i++];
                        LifeTimeExit = int.Parse(fields[i++]);
                        i = i + 3;
                        break;
                    default:
                        // When the command is the last field it has no arguments, and nothing is
                        // processed.
                        if (i < fields.Length)
                        {
                            string[] fieldsSubset = new string[fields.Length - i];
                            Array.Copy(fields, i, fieldsSubset, 0, fields.Length - i);
                            var incrementValue = ProcessWorkItem(cmd, fieldsSubset);
                            i = i + incrementValue;
                        }
                        break;
                }
            }
        }

        private int ProcessWorkItem(int cmd, string[] data)
        {
            // Each command, known or not, consumes exactly one argument field.
            int count = 1;

            switch (cmd)
            {
                case 107: // Start Button Enable/Disable
                    // Any nonzero value enables the button. Enabling re-enables input, while
                    // disabling leaves TestAcceptingInput unchanged.
                    StartTestEnabled = int.Parse(data[0]) != 0;
                    if (StartTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }


                    break;
                case 108: // Quit Button Enable/Disable
                    QuitTestEnabled = int.Parse(data[0]) != 0;
                    if (QuitTestEnabled)
                    {
                        TestAcceptingInput = true;
                    }

                    break;
                case 105: // Start Button Text
                    StartText = data[0];
                    break;
                case 106: // Quit Button Text
                    QuitText = data[0];
                    break;
                case 103:   // Progress Bar Text
                case 470:   // Same as 103
                    ProgressText = data[0];
                    break;
                case 475: // Start Voltage
                    // An empty start voltage leaves the displayed value as it is.
                    if(!string.IsNullOrEmpty(data[0]))
                    {  
                        InitialValueWithUnit = data[0] + " V";
                        // Invariant culture reads "10.5" as 10.5 on any locale. For example, 10.5
                        // is at or below 11 and prompts, while 12.1 does not.
                        if(float.Parse(data[0], CultureInfo.InvariantCulture)<=11 && DisplayVoltageLow) 
                        {
                            MessageBoxResult messageBoxResult =MessageBoxResult.None;
                            // The callback writes the answer. If it has not run when Send returns,
                            // the result stays None and the test continues.
                            Messenger.Default.Send(new DialogMessage(string.Format(Resources.BatteryVoltageIsLowContinue, data[0]), item => messageBoxResult = item) { Button = MessageBoxButton.YesNo, Caption = string.Empty, Icon = MessageBoxImage.Question });
                            if(messageBoxResult==MessageBoxResult.No)
                            {
                                TestAcceptingInput = true;
                                OnQuit();
                            }
                            // Cleared whatever the answer was.
                            DisplayVoltageLow = false;
                        }
                    }
                    break;
                case 476: // End Voltage
                    EndValueWithUnit = data[0] + " V";
                    break;
            }
            return count;
        }

        protected override void OnStart()
        {
            // Marks that quitting should record a result.
            _testInProgress = true;
            if (_testResult == null)
                _testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            base.OnStart();
        }

        protected override async void OnQuit()
        {
            if (DisplayOnExit)
            {
                // Because this is async void, the caller resumes at the await. Saving and
                // base.OnQuit run only after the LifeTimeExit delay.
                MessengerInstance.Send(new NotificationMessage<string>(MessageExit, "Show Busy Message"));
                await System.Threading.Tasks.Task.Delay(LifeTimeExit);
                MessengerInstance.Send(new NotificationMessage("Hide Busy Message"));
            }

            if (_testResult != null && _testInProgress)
            {
                // Adds one line of localized labels and the two voltage strings, e.g. "…: 12.4 V,
                // …: 12.1 V".
                _testResultDescription += $"{Resources.InitialVoltage}: {InitialValueWithUnit}, {Resources.EndVoltage}: {EndValueWithUnit} {Environment.NewLine}";
                _testResult.ResultDescription = _testResultDescription;
                
                // The storage service is resolved from the service locator at save time.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(_testResult);
            }

            base.OnQuit();
        }
    }
}
