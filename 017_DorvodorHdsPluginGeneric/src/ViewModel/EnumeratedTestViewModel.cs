/*
 * Drives a test screen where the technician picks one option from a list that the diagnostic
 * service sends, then runs it. ParseMessage walks a message that is already split into fields and
 * passes each command code to a handler. Each handler moves a shared index past the fields it
 * reads, and most handlers answer with an OK response. A STARTTEST message must come first: it
 * creates the datapoint, pulls out the execution-status parameter, fills the option list and
 * chooses a one-button, two-button or list layout. Start and the secondary toggle send the chosen
 * option's id back. Success and failure updates re-enable the controls and append text that OnQuit
 * stores in vehicle history.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class EnumeratedTestViewModel : PluginViewModelBase
    {
        #region Private Fields
        private EnumItem selectedEnum;
        /// <summary>
        /// Execution-status datapoint that PopulateAssociatedParameters takes out of the parameter
        /// list; it is read only when a failure update has no status text and its type is
        /// APPLICATION_DEFINED.
        /// </summary>
        private IXvdsDatapoint resultDatapoint;
        /// <summary>
        /// Read from the STARTTEST message; together with option id "2" it decides in the
        /// SelectedEnumeration setter whether Start is disabled.
        /// </summary>
        private int testId;
        private bool canExecute;
        private bool areItemsSelectable = true;
        private bool abortTestVisible;
        private ICommand secondaryToggleCommand;
        private ICommand startTestCommand;
        private ICommand abortTestCommand;
        /// <summary>
        /// Grows by one block per finished run (option name, status text, blank line) and is copied
        /// into the stored result only on quit.
        /// </summary>
        private string testResultsDescription;
        /// <summary>
        /// Created on the first Start and then kept, so several runs in one session go into one
        /// vehicle-history record; if Start is never pressed it stays null and OnQuit stores
        /// nothing.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion

        public EnumeratedTestViewModel()
        {
            ProgressText = Base.Properties.Resources.ClickItemAndStart;

            StartText = Base.Properties.Resources.Start;
            QuitText = Base.Properties.Resources.Quit;
            StartTestEnabled = true;

            Enumerations = new ObservableCollection<EnumItem>();

            // Sample options so the designer shows a filled list; at runtime the list stays empty
            // until STARTTEST fills it.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                Enumerations = new ObservableCollection<EnumItem>()
                {
                    new EnumItem("0", "EGR (Exhaust Gas Recirculation) Valves"),
                    new EnumItem("1", "EGR (Exhaust Gas Recirculation) Throttle"),
                    new EnumItem("2", "Reset Pump Learning")
                };
            }
        }

        #region Public Properties

        /// <summary>
        /// True only when STARTTEST found exactly two options, neither labelled with the Toggle
        /// text, and the list layout is not forced; Start then sends the first option and
        /// SecondaryToggleCommand sends the second.
        /// </summary>
        public bool SecondToggleOptionAvailable { get; set; }

        public bool AbortTestVisible
        {
            get { return abortTestVisible; }
            set
            {
                Set("AbortTestVisible", ref abortTestVisible, value);
            }
        }

        /// <summary>
        /// Selects the button-only layout: with a single option or in two-button mode there is no
        /// list choice, so OnStart always sends Enumerations[0].
        /// </summary>
        public bool OneOrTwoOptionsAvailable
        {
            get { return Enumerations.Count == 1 || SecondToggleOptionAvailable; }
        }

        public string SecondaryToggleOptionText { get; private set; }

        public bool CanExecute
        {
            get { return canExecute; }
            set
            {
                // Stores true only when an option can actually be sent, meaning toggle mode or a
                // current selection; for example, setting true with no selection and no toggle
                // mode stores false.
                if (Set("CanExecute", ref canExecute, value && (SecondToggleOptionAvailable || SelectedEnumeration != null)))
                    RaisePropertyChanged(() => CanExecute);
            }
        }

        /// <summary>
        /// Start's CanExecute follows StartTestEnabled, which the SelectedEnumeration setter and
        /// SETSTARTTESTENABLE change; WPF re-reads it after InvalidateRequerySuggested.
        /// </summary>
        public override ICommand StartTestCommand =>
            startTestCommand ?? (startTestCommand = new RelayCommand(OnStart, () => StartTestEnabled));

        public ICommand SecondaryToggleCommand =>
            secondaryToggleCommand ?? (secondaryToggleCommand = new RelayCommand(OnSecondaryToggle));

        public ICommand AbortTestCommand => abortTestCommand ?? (abortTestCommand =
                                                new RelayCommand(OnAbort));

        public ObservableCollection<EnumItem> Enumerations { get; set; }

        public EnumItem SelectedEnumeration
        {
            get
            {
                return selectedEnum;
            }
            set
            {
                if (Set("SelectedEnumeration", ref selectedEnum, value))
                {
                    // Test 10 with option "2" cannot be started from this screen: Start is
                    // disabled and the MonitorSensorValuesEngineRunning text is shown. Any other
                    // choice re-enables Start.
                    if (testId == 10 && value.Id.Equals("2"))
                    {
                        ProgressText = Properties.Resources.MonitorSensorValuesEngineRunning;
                        StartTestEnabled = false;
                    }
                    else
                    {
                        ProgressText = Base.Properties.Resources.PressStartToBegin;
                        StartTestEnabled = true;
                    }
                }
            }
        }

        public string DefaultEnumeration { get; set; }

        public bool AreItemsSelectable
        {
            get { return areItemsSelectable; }
            set
            {
                Set("AreItemsSelectable", ref areItemsSelectable, value);
            }
        }
        #endregion

        #region Public Methods
        public override void ParseMessage(string[] fields)
        {
            // An empty message, or one whose first field is empty, is ignored and gets no
            // response.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
                return;

            int nextIndex = 0;

            // One message can carry several commands in a row; each handler moves nextIndex past
            // its own fields, so the loop resumes at the next command code.
            while (nextIndex < fields.Length)
            {
                // The code field is always consumed, so a code that matches no case is skipped and
                // the loop still moves forward.
                int.TryParse(fields[nextIndex++], NumberStyles.Integer, CultureInfo.CurrentCulture, out int msgCode);
                TestCommand command = (TestCommand)msgCode;
                switch (command)
                {
                    case TestCommand.STARTTEST:
                        HandleStartTestMessage(fields, ref nextIndex);
                        break;

                    case TestCommand.TESTUPDATESUCCESS:
                        HandleUpdateSuccessMessage(fields, ref nextIndex);
                        break;

                    case TestCommand.TESTUPDATEFAILED:
                        HandleUpdateFailureMessage(fields, ref nextIndex);
                        break;

                    case TestCommand.SENDMESSAGEFAILED:
                        HandleSendMessageError(fields, ref nextIndex);
                        // Returns instead of breaking, so no fields after the error are parsed.
                        return;

                    case TestCommand.SETSTATUS:

                        ProgressText = fields[nextIndex++];
                        Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE, string.Empty);

                        break;

                    case TestCommand.SETQUITTESTTEXT:
                        // The text is compared with the localized Abort, Stop and Start labels to
                        // decide which button shows; text that matches none leaves button
                        // visibility unchanged.
                        string val = fields[nextIndex++];
                        if (val == Base.Properties.Resources.Abort)
                        {
                            AbortTestVisible = true;
                            StartTestVisible = false;
                            TestAcceptingInput = false;
                        }
                        else if (val == Base.Properties.Resources.Stop)
                        {
                            StopTestVisible = true;
                            AbortTestVisible = false;
                            TestAcceptingInput = true;
                        }
                        else if (val == Base.Properties.Resources.Start)
                        {
                            StartTestVisible = true;
                            AbortTestVisible = false;
                            TestAcceptingInput = true;
                        }

                        // The option list is selectable only while Start is showing, so the choice
                        // cannot change during a run.
                        AreItemsSelectable = StartTestVisible;
                        Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE, string.Empty);
                        break;

                    case TestCommand.SETQUITTESTBUTTON:

                        QuitText = fields[nextIndex++];
                        Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE, string.Empty);
                        break;

                    case TestCommand.SETQUITTESTENABLE:
                        // Any nonzero integer enables the button; a non-numeric field makes
                        // int.Parse throw.
                        QuitTestEnabled = int.Parse(fields[nextIndex++]) != 0;
                        Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE, string.Empty);
                        break;

                    case TestCommand.SETSTARTTESTENABLE:
                        StartTestEnabled = int.Parse(fields[nextIndex++]) != 0;
                        Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE, string.Empty);
                        break;
                }
            }
        }

        #endregion

        #region Private Methods

        protected override void OnStart()
        {
            // The order matters: clearing CanExecute first blocks a second start, and the option
            // is fixed before its id goes into the reply.
            CanExecute = false;
            SelectedEnumeration = OneOrTwoOptionsAvailable ? Enumerations[0] : SelectedEnumeration;
            ProgressText = Base.Properties.Resources.TestInProgress;

            // The reply is the STARTSPECIALTEST code followed by the option id, each ending in §;
            // for id "1" that is the code, then §1§.
            Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE,
                $"{(int)TestCommand.STARTSPECIALTEST}§{SelectedEnumeration.Id}§");

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void OnAbort()
        {
            // Only shows Start again and sets the module's abort flag; the other controls are
            // reset by the success and failure handlers, not here.
            StartTestVisible = true;
            Module.SetAbortFlag(true);
        }

        private void OnSecondaryToggle()
        {
            // Same steps as OnStart but for the second option in two-button mode; it does not
            // create testResult, so a session that only uses this button stores no history record.
            CanExecute = false;
            SelectedEnumeration = Enumerations[1];
            ProgressText = Base.Properties.Resources.TestInProgress;

            Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE,
                $"{(int)TestCommand.STARTSPECIALTEST}§{Enumerations[1].Id}§");
        }

        protected override void OnStop()
        {
            StartTestVisible = true;
            Module.SetAbortFlag(true);
        }

        protected override void OnQuit()
        {
            if (testResult != null)
            {
                // store the test results on the laptop if its enabled.
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }

        protected override void PopulateAssociatedParameters(int associatedCatId)
        {
            base.PopulateAssociatedParameters(associatedCatId);
            // Takes the first associated datapoint whose lower-cased long description ends with
            // the ExecutionStatusLowerCase text and removes it from the visible list, so it serves
            // only as the failure report.
            var statusParameter = GetAssociatedCategoryDatapoints(associatedCatId).FirstOrDefault(o => o.Datapoint.LongDescription.ToLower().EndsWith(Properties.Resources.ExecutionStatusLowerCase));
            if (statusParameter != null)
            {
                resultDatapoint = statusParameter.Datapoint;
                ParameterList.Datapoints.Remove(statusParameter);
            }
        }

        private void PopulateEnumerations(string[] fields, ref int fieldIndex)
        {
            // Layout is a count followed by that many value/id pairs, with the value first.
            var enumCount = int.Parse(fields[fieldIndex++]);

            for (int i = 0; i < enumCount; i++)
            {
                string value = fields[fieldIndex++];
                string id = fields[fieldIndex++];

                // NA and N/A entries, in any case, are skipped after both fields are read, so the
                // index stays aligned. For example, count 2 with "N/A","0","Valve","1" adds only
                // ("1","Valve") and moves the index by five.
                if (value.ToUpper().Equals("NA") || value.ToUpper().Equals("N/A")) continue;

                Enumerations.Add(new EnumItem(id, value));
            }

            RaisePropertyChanged(() => Enumerations);

            if (DefaultEnumeration != null)
            {
                // A DefaultEnumeration id that matches no item leaves the selection unset.
                SelectedEnumeration = Enumerations.FirstOrDefault(en => en.Id == DefaultEnumeration);
            }
            else
            {
                SelectedEnumeration = Enumerations.FirstOrDefault();
            }

            RaisePropertyChanged(() => SelectedEnumeration);

            // Runs on the UI thread so the command buttons re-check CanExecute against the new
            // selection and StartTestEnabled.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            });
        }

        //STARTTEST§DatapointXmlId§VehicleValueId§AssociatedCatId§testId§#Enumeration§<Value>§<Id>§KEY_ON_STATE§EngineRunningime
        private void HandleStartTestMessage(string[] fields, ref int fieldIndex)
        {
            // The code has already been read, so this skips field 1 (DatapointXmlId) and builds
            // the datapoint from field 2.
            fieldIndex++;
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[fieldIndex++]));
            Datapoint.UpdateDescriptions();
            int associatedCatId = int.Parse(fields[fieldIndex++]);
            PopulateAssociatedParameters(associatedCatId);
            testId = int.Parse(fields[fieldIndex++]);
            PopulateEnumerations(fields, ref fieldIndex);
            // A single option puts its name on the Start button; two options switch to two-button
            // mode unless the list layout is forced; any other count keeps the list.
            if (Enumerations.Count == 1)
            {
                StartText = Enumerations[0].Value;
                ProgressText = string.Format(Properties.Resources.EnumeratedTestOneArgument, StartText);
            }
            else if (Enumerations.Count == 2 && !AlwaysUseDropdownBox())
            {
                // When one of the two options carries the Toggle text, the list layout is kept.
                if (!Enumerations.Any(en => en.Value == Properties.Resources.Toggle))
                {
                    StartText = Enumerations[0].Value;
                    ProgressText = string.Format(Properties.Resources.EnumeratedTestTwoArgument, Enumerations[1].Value, Enumerations[0].Value);
                    SecondToggleOptionAvailable = true;
                    RaisePropertyChanged(() => SecondToggleOptionAvailable);
                    SecondaryToggleOptionText = Enumerations[1].Value;
                    RaisePropertyChanged(() => SecondaryToggleOptionText);
                }
            }

            RaisePropertyChanged(() => OneOrTwoOptionsAvailable);
            // Set last, after the options and selection exist, because the setter checks
            // SelectedEnumeration.
            CanExecute = true;
        }

        private void HandleUpdateSuccessMessage(string[] fields, ref int fieldIndex)
        {
            // re-enable controls so user can re-run the same
            //  test again.
            AreItemsSelectable = true;

            // Positions are absolute, so field 1 is skipped: the release type is field 2 and the
            // status text is field 3 when present. With four fields the index ends at 4 and the
            // parse loop stops.
            fieldIndex = 2;

            var releaseType = fieldIndex < fields.Length ? int.Parse(fields[fieldIndex++]) : 0;
            var statusText = fields.Length >= 4 ? fields[fieldIndex++] : Base.Properties.Resources.TestCompleted;

            CanExecute = true;
            TestAcceptingInput = true;
            if (AbortTestVisible || StopTestVisible)
            {
                AbortTestVisible = false;
                StopTestVisible = false;
                StartTestVisible = true;
            }

            ProgressText = statusText;

            // Only release types strictly between 0 and DATAPOINT_REFRESH_ALL get an OK reply.
            if (releaseType > 0 && releaseType < (int)(TestReleaseType.DATAPOINT_REFRESH_ALL))
                Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE, string.Empty);

            testResultsDescription += SelectedEnumeration.Value + Environment.NewLine + ProgressText + Environment.NewLine + Environment.NewLine;
        }

        private void HandleUpdateFailureMessage(string[] fields, ref int fieldIndex)
        {
            // re-enable controls so user can re-run the same
            //  test again.
            AreItemsSelectable = true;

            fieldIndex = 2;

            // With more than three fields the status text from field 3 wins; otherwise the failure
            // type chooses between the result datapoint's value and a generic message.
            int failType = fields.Length > 2 ? int.Parse(fields[fieldIndex++]) : 0;
            string statusText;
            if (fields.Length > 3)
            {
                // Use the app supplied report in the update message.
                statusText = fields[fieldIndex++];
            }
            else if (resultDatapoint != null && (TestFailureType)failType == TestFailureType.APPLICATION_DEFINED)
            {
                // Marks the result datapoint idle and failed before its value is read into the
                // status text.
                resultDatapoint.UpdateAttributes(DatapointAttributes.Value);
                statusText = Base.Properties.Resources.TestFailedWithColon + resultDatapoint.Value;

            }
            else
            {
                statusText = Base.Properties.Resources.TestFailed;
            }

            ProgressText = statusText;

            // After a message timeout the controls stay disabled; every other failure type lets
            // the user start again.
            if ((TestFailureType)failType != TestFailureType.MESSAGETIMEOUT)
            {
                CanExecute = true;
                StartTestVisible = true;
                TestAcceptingInput = true;
            }

            testResultsDescription += SelectedEnumeration.Value + Environment.NewLine + ProgressText + Environment.NewLine + Environment.NewLine;
        }

        private void HandleSendMessageError(string[] subString, ref int fieldIndex)
        {
            TestAcceptingInput = true;
            // Title is field 2 and message is field 3; field 4 is skipped, so the index ends at 5.
            fieldIndex = 2;
            string titleString = subString[fieldIndex++];
            string messageString = subString[fieldIndex++];

            if (string.IsNullOrEmpty(messageString))
                messageString = Base.Properties.Resources.TestUnknownErrorMessage;

            fieldIndex++;
            ProgressText = titleString + " : " + messageString;
        }

        private bool AlwaysUseDropdownBox()
        {
            // Some application names force the list layout even with two options; this is a
            // substring match against a resource string.
            return Module.ApplicationName.Contains(Base.Properties.Resources.Torronix);
        }

        #endregion
    }
}
