/*
 * Turns device messages into a four-button test screen and a running text log of the session. A
 * start-special-test message names the datapoint and the test. It then picks the button labels and
 * visibility, enables the buttons and subscribes datapoints. A button press disables the other
 * buttons, logs the start, blocks quitting and sends the button number to the device. Success,
 * failure and update messages add lines to the same log, re-enable the buttons and reply where
 * needed. On quit the log is stored as one vehicle history result, but only if a button was
 * pressed at least once.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torronix.Entities;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;
using Dorvodor.Xvds;
using System;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel {
    public class TorronixVgtTestsViewModel : PluginViewModelBase {
        private string button1Text;
        private string button2Text;
        private string button3Text;
        private string button4Text;

        private bool isButton1Enabled;
        private bool isButton1Visible;
        private bool isButton2Enabled;
        private bool isButton3Enabled;
        private bool isButton4Enabled;
        private bool isButton4Visible;

        /// <summary>
        /// Running log of start lines, results and progress updates, each ending with a newline; on
        /// quit the whole text becomes the stored result description.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Set only by the start message; it selects the button layout and whether presses on
        /// buttons 1 to 3 also disable button 4.
        /// </summary>
        private TorronixVgtTestId testId;
        private RelayCommand button1Command;
        private RelayCommand button2Command;
        private RelayCommand button3Command;
        private RelayCommand button4Command;
        /// <summary>
        /// Stays null until the first button press, and OnQuit stores nothing while it is null.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        public TorronixVgtTestsViewModel() {
            QuitTestEnabled = true;
            IsButton1Visible = true;

            // Design-time only: fills the function-test labels so the designer shows a layout; at
            // runtime the labels stay unset until a start message arrives.
            if (IsInDesignModeStatic) {
                Button1Text = Plugin.Torronix.Properties.Resources.TurboNozzleFullStroke;
                Button2Text = Plugin.Torronix.Properties.Resources.TurboNozzleFullyOpen;
                Button3Text = Plugin.Torronix.Properties.Resources.TurboNozzleFullyClose;
                Button4Text = Plugin.Torronix.Properties.Resources.TurboNozzleLearnedStroke;
                IsButton1Enabled = true;
                IsButton4Visible = true;
                ProgressText = Plugin.Torronix.Properties.Resources.PressButtonToStart;
            }
        }

        public string Button1Text { get => button1Text; set => Set(ref button1Text, value); }
        public string Button2Text { get => button2Text; set => Set(ref button2Text, value); }
        public string Button3Text { get => button3Text; set => Set(ref button3Text, value); }
        public string Button4Text { get => button4Text; set => Set(ref button4Text, value); }
        public bool IsButton1Visible { get => isButton1Visible; set => Set(ref isButton1Visible, value); }
        public bool IsButton4Visible { get => isButton4Visible; set => Set(ref isButton4Visible, value); }
        public bool IsButton1Enabled {
            get {
                return this.isButton1Enabled;
            }
            set {
                // Set returns true only when the value actually changed, so WPF is asked to
                // re-evaluate command state once per real change; CheckBeginInvokeOnUI runs the
                // requery directly on the UI thread or posts it there from any other thread.
                if (Set(ref isButton1Enabled, value)) {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }
        public bool IsButton2Enabled {
            get {
                return this.isButton2Enabled;
            }
            set {
                if (Set(ref isButton2Enabled, value)) {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }
        public bool IsButton3Enabled {
            get {
                return this.isButton3Enabled;
            }
            set {
                if (Set(ref isButton3Enabled, value)) {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }
        public bool IsButton4Enabled {
            get {
                return this.isButton4Enabled;
            }
            set {
                if (Set(ref isButton4Enabled, value)) {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
                }
            }
        }
        /// <summary>
        /// Each command is created on first access and then cached; no CanExecute predicate is
        /// given, so the command itself always reports that it can run.
        /// </summary>
        public virtual ICommand Button1Command => button1Command ?? (button1Command = new RelayCommand(OnButton1Click));

        public virtual ICommand Button2Command => button2Command ?? (button2Command = new RelayCommand(OnButton2Click));

        public virtual ICommand Button3Command => button3Command ?? (button3Command = new RelayCommand(OnButton3Click));

        public virtual ICommand Button4Command => button4Command ?? (button4Command = new RelayCommand(OnButton4Click));

        /// <summary>
        /// The first field is the command code; a null or empty array, or a first field that is not
        /// a 16-bit integer, is ignored without any reply. Codes other than the three named
        /// commands go to HandleExtendedCommand, which parses the same field again.
        /// </summary>
        public override void ParseMessage(string[] fields) {
            if (fields == null || fields.Length == 0) {
                return;
            }

            Int16 firstField;
            if (Int16.TryParse(fields[0], out firstField)) {
                TestCommand command = (TestCommand)firstField;
                switch (command) {
                    case TestCommand.StartSpecialTest: {
                            HandleStartSpecialTestMessage(fields);
                            break;
                        }
                    case TestCommand.QuitTest: {
                            HandleUpdateSuccess(fields);
                            break;
                        }
                    case TestCommand.QuitInputTest: {
                            HandleUpdateFailure(fields);
                            break;
                        }
                    default: {
                            HandleExtendedCommand(fields);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Expected layout: field 2 is the datapoint id, field 3 the number of datapoints to skip,
        /// and field 4 the test id; fields 0 and 1 are not read here, and a missing or non-numeric
        /// field throws from Parse.
        /// </summary>
        private void HandleStartSpecialTestMessage(string[] subString) {
            int index = 2;
            Datapoint = Module.CreateDatapoint(UInt32.Parse(subString[index++]));
            Datapoint.UpdateDescriptions();
            int skipDatapoints = int.Parse(subString[index++]);
            testId = (TorronixVgtTestId)int.Parse(subString[index++]);
            PopulateAssociatedParameters(skipDatapoints);

            // A test id outside these cases leaves the labels and visibility from before
            // unchanged.
            switch (testId) {
                case TorronixVgtTestId.VgtFunctionTest: {
                        IsButton4Visible = true;
                        IsButton4Enabled = true;
                        Button1Text = Plugin.Torronix.Properties.Resources.TurboNozzleFullStroke;
                        Button2Text = Plugin.Torronix.Properties.Resources.TurboNozzleFullyOpen;
                        Button3Text = Plugin.Torronix.Properties.Resources.TurboNozzleFullyClose;
                        Button4Text = Plugin.Torronix.Properties.Resources.TurboNozzleLearnedStroke;
                        break;
                    }
                case TorronixVgtTestId.VgtCalibrationK2Uds:
                case TorronixVgtTestId.VgtCalibrationLoadUds: {
                        IsButton4Visible = false;
                        IsButton4Enabled = false;
                        Button1Text = Plugin.Torronix.Properties.Resources.ClearPreviousCalibration;
                        Button2Text = Plugin.Torronix.Properties.Resources.PositionForInstallation;
                        Button3Text = Plugin.Torronix.Properties.Resources.Calibrate;
                        break;
                    }
                // Same labels as the other calibrations, but button 1 is hidden too.
                case TorronixVgtTestId.VgtCalibrationUds: {
                        IsButton4Visible = false;
                        IsButton4Enabled = false;
                        Button1Text = Plugin.Torronix.Properties.Resources.ClearPreviousCalibration;
                        Button2Text = Plugin.Torronix.Properties.Resources.PositionForInstallation;
                        Button3Text = Plugin.Torronix.Properties.Resources.Calibrate;
                        IsButton1Visible = false;
                        break;
                    }
            }

            // Runs after the switch, so button 4 is enabled only when the chosen test shows it.
            EnableAllButtons();
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        /// <summary>
        /// Field 2 is a direction code and field 3 an optional result text. Example: fields {code,
        /// x, "5", "Open OK"} give direction 5 and log "Open OK"; with only three fields the text
        /// falls back to the TestCompleted resource.
        /// </summary>
        private void HandleUpdateSuccess(string[] subString) {
            int index = 2;
            int directionOfTest = 0;
            if (index < subString.Length) {
                directionOfTest = int.Parse(subString[index++]);
            }
            string testResult = string.Empty;
            if (subString.Length >= 4) {
                testResult = subString[index++];
            }

            if (string.IsNullOrEmpty(testResult)) {
                testResult = Base.Properties.Resources.TestCompleted;
            }

            QuitTestEnabled = true;
            this.testResultsDescription = testResultsDescription + testResult + Environment.NewLine;

            EnableAllButtons();
            // Only directions 1 to 14 get an empty acknowledgement; 0, which is also the value
            // when field 2 is absent, and 15 or more get none.
            if (directionOfTest > 0 && directionOfTest < 15) {
                Module.SendMessageResponse(0, string.Empty);
            }
        }

        /// <summary>
        /// The result text is field 3 when present, and it is also shown as progress; otherwise the
        /// TestFailed resource is logged and the progress text stays as it was.
        /// </summary>
        private void HandleUpdateFailure(string[] subString) {
            int index = 3;
            QuitTestEnabled = true;
            string testResult;
            if (subString.Length > 3) {
                testResult = subString[index++];
                ProgressText = testResult;
            }
            else {
                testResult = Base.Properties.Resources.TestFailed;
            }

            this.testResultsDescription = testResultsDescription + testResult + Environment.NewLine;
            EnableAllButtons();
        }

        /// <summary>
        /// Field 0 is the command code and field 1 the progress text; only the Update code changes
        /// the screen and the log, but every extended command gets an empty acknowledgement.
        /// </summary>
        private void HandleExtendedCommand(string[] subString) {
            var index = 0;
            int extendedCommand = int.Parse(subString[index++]);
            if (extendedCommand == (short)ExtendedCommand.Update ) {
                ProgressText = subString[index];
                this.testResultsDescription = testResultsDescription + ProgressText + Environment.NewLine;
            }

            Module.SendMessageResponse(0, string.Empty);
        }

        public void OnButton1Click() {
            HandleButtonClicked(1);
        }

        public void OnButton2Click() {
            HandleButtonClicked(2);
        }

        public void OnButton3Click() {
            HandleButtonClicked(3);
        }

        public void OnButton4Click() {
            HandleButtonClicked(4);
        }

        public void EnableAllButtons() {
            IsButton1Enabled = IsButton2Enabled = IsButton3Enabled = true;
            if (IsButton4Visible) {
                IsButton4Enabled = true;
            }
        }

        /// <summary>
        /// The pressed button stays enabled while the others are disabled, until a success or
        /// failure message calls EnableAllButtons. Button 4 is shown only in the function test, so
        /// presses on 1 to 3 disable it only there.
        /// </summary>
        public void HandleButtonClicked(int buttonIndex) {
            string testStart = " ";
            switch (buttonIndex) {
                case 1: {
                        IsButton2Enabled = IsButton3Enabled = false;
                        if (testId == TorronixVgtTestId.VgtFunctionTest) {
                            IsButton4Enabled = false;
                        }

                        testStart = Button1Text;
                        break;
                    }
                case 2: {
                        IsButton1Enabled = IsButton3Enabled = false;
                        if (testId == TorronixVgtTestId.VgtFunctionTest) {
                            IsButton4Enabled = false;
                        }

                        testStart = Button2Text;
                        break;
                    }
                case 3: {
                        IsButton1Enabled = IsButton2Enabled = false;
                        if (testId == TorronixVgtTestId.VgtFunctionTest) {
                            IsButton4Enabled = false;
                        }

                        testStart = Button3Text;
                        break;
                    }
                case 4: {
                        IsButton1Enabled = IsButton2Enabled = IsButton3Enabled = false;
                        testStart = Button4Text;
                        break;
                    }
            }

            // Needs the Datapoint set by a start message; the first press names the result after
            // its long description, and later presses reuse the same object.
            if (this.testResult == null) {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }
            // Example: pressing button 2 in the function test logs the FullyOpen label, a space,
            // the TestStarted text and a newline. An index outside 1 to 4 logs a single space as
            // the label.
            this.testResultsDescription += testStart;
            this.testResultsDescription = this.testResultsDescription + " " + Base.Properties.Resources.TestStarted + Environment.NewLine;
            
            // Quitting stays blocked until the device reports success or failure for this step.
            QuitTestEnabled = false;

            // The "d" format writes each enum as its number, so the reply is the ExecuteTest
            // code, a § separator and the button index, for example ending in §3 for button 3.
            string data = string.Format("{0:d}§{1:d}", TestCommand.ExecuteTest, buttonIndex);
            Module.SendMessageResponse(0, data);
        }

        /// <summary>
        /// Copies the accumulated log into the result before storing it through the service
        /// locator; base.OnQuit runs whether or not anything was stored.
        /// </summary>
        protected override void OnQuit() {
            if (this.testResult != null) {
                this.testResult.ResultDescription = this.testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }
            base.OnQuit();
        }
    }
}
