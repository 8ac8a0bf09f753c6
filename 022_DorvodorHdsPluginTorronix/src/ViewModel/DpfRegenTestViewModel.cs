/*
 * Drives one DPF regeneration service test screen from the messages the test module sends.
 * ParseMessage reads the numeric command in the first field, then updates the start, quit and
 * abort buttons and the progress text, and for most commands replies to Module with Continue. A
 * StartSpecialTest message must come first, because it fixes the test id, picks the execution
 * status datapoint and fills DpfRegenParameterList with the remaining parameters. OnStart sends
 * the start request, success and failure updates then settle the buttons, and OnAbort raises the
 * module's abort flag.
 */
namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using global::Dorvodor.Hds.Common.Entities;
    using global::Dorvodor.Hds.Common.Models;
    using global::Dorvodor.Hds.Plugin.Base.ViewModel;
    using global::Dorvodor.Xvds;

    /// <summary>
    /// The dpf regen test view model.
    /// </summary>
    public class DpfRegenTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Gets the dpf regen parameter list.
        /// </summary>
        public DpfRegenParameterListViewModel DpfRegenParameterList { get; private set; }

        /// <summary>
        /// Backing field for Module; the setter also passes the value on to DpfRegenParameterList.
        /// </summary>
        private IXvdsModule module;

        /// <summary>
        /// Execution status datapoint chosen during StartSpecialTest; it stays null if nothing
        /// matched, and HandleUpdateFailure then falls back to the generic failure text.
        /// </summary>
        private IXvdsDatapoint resultDatapoint;

        /// <summary>
        /// Starts as Generic (0) and is set from field 4 of StartSpecialTest; it only chooses the
        /// text OnStart shows.
        /// </summary>
        private ProceduralTestId testId;
        private ICommand abortTestCommand;
        private bool abortTestVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="DpfRegenTestViewModel"/> class.
        /// </summary>
        public DpfRegenTestViewModel()
        {
            // Created before Module can be set, so the Module setter always has a list to forward
            // to.
            DpfRegenParameterList = new DpfRegenParameterListViewModel();
            // Initial state: start and quit are enabled and start is visible, abort is hidden
            // because abortTestVisible defaults to false, and the text prompts to press start.
            QuitTestEnabled = true;
            StartTestEnabled = true;
            TestAcceptingInput = true;
            StartTestVisible = true;
            ProgressText = Plugin.Base.Properties.Resources.PressStartToBegin;
        }

        /// <summary>
        /// Gets or sets the reference to the xvds module implementation.
        /// </summary>
        public override IXvdsModule Module
        {
            get
            {
                return module;
            }

            set
            {
                module = value;
                // Keeps the parameter list on the same module, so setting Module again rebinds
                // both.
                DpfRegenParameterList.Module = value;
            }
        }

        /// <summary>
        /// Gets the abort test command
        /// </summary>
        public ICommand AbortTestCommand => abortTestCommand ?? (abortTestCommand = new RelayCommand(OnAbort, false));

        /// <summary>
        /// Gets or sets a value indicating whether abort test button is visible
        /// </summary>
        public bool AbortTestVisible
        {
            get
            {
                return abortTestVisible;
            }

            set
            {
                // Set raises PropertyChanged only when the value actually changes.
                Set(ref abortTestVisible, value);
            }
        }

        /// <summary>
        /// The parse message.
        /// </summary>
        /// <param name="fields">
        /// The fields.
        /// </param>
        public override void ParseMessage(string[] fields)
        {
            // Null or empty input is ignored.
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            // Field 0 holds the command code; a non-numeric code, or a code with no case below, is
            // ignored and gets no reply.
            if (short.TryParse(fields[0], out var command))
            {
                switch (command)
                {
                    // Accepted, but it changes no state and sends no Continue reply.
                    case (short)TestCommand.QuitTestEnabled:
                        break;
                    case (short)TestCommand.StartSpecialTest:
                        HandleStartSpecialTestMessage(fields);
                        break;
                    case (short)TestCommand.UpdateSuccess:
                        HandleUpdateSuccess(fields);
                        break;
                    case (short)TestCommand.UpdateFailure:
                        HandleUpdateFailure(fields);
                        break;
                    case (short)TestCommand.SendMessageError:
                        HandleSendMessageError(fields);
                        break;
                    case (short)TestCommand.ShowTestAbort:
                        // If field 1 equals the localized Abort text, the abort button shows and
                        // start is hidden and disabled; any other text does the opposite.
                        AbortTestVisible = fields[1] == Plugin.Base.Properties.Resources.Abort;
                        StartTestVisible = StartTestEnabled = fields[1] != Plugin.Base.Properties.Resources.Abort;
                        Module.SendMessageResponse((short)TestCommand.OK, string.Empty);
                        break;
                    case (short)TestCommand.START:
                        // Only replies with Continue.
                        Module.SendMessageResponse((short)TestCommand.OK, string.Empty);
                        break;
                    case (short)TestCommand.ShowTestMessage:
                        ProgressText = fields[1];
                        Module.SendMessageResponse((short)TestCommand.OK, string.Empty);
                        break;
                    case (short)TestCommand.StartTestEnabled:
                        // Only the exact text "1" enables start; "0", "true" or anything else
                        // disables it.
                        StartTestEnabled = fields[1].Equals("1");
                        Module.SendMessageResponse((short)TestCommand.OK, string.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Clean up when view is closing
        /// </summary>
        public override void Cleanup()
        {
            // The child list is cleaned up before the base class.
            DpfRegenParameterList.Cleanup();
            base.Cleanup();
        }

        private void HandleStartSpecialTestMessage(string[] subString)
        {
            // Field 3 is the column count given to both base helpers and field 4 is the numeric
            // test id; a missing or non-numeric field throws.
            int columns = int.Parse(subString[3]);
            // An id with no named member keeps its number and falls to the default branch of
            // GetTestInProgressInformation.
            testId = (ProceduralTestId)int.Parse(subString[4]);
            PopulateAssociatedParameters(columns, false);
            var datapoints = GetAssociatedCategoryDatapoints(columns);

            // This gets the execution status paramater. The parameters can be identified by short names. 
            resultDatapoint = datapoints.Select(model => model.Datapoint).FirstOrDefault(datapoint => datapoint.LongDescription.EndsWith(Plugin.Torronix.Properties.Resources.Executionstatus, System.StringComparison.CurrentCultureIgnoreCase));

            // Removes from the list so that it doesn't get attached as a parameter listener
            ParameterList.Datapoints.Remove(new DatapointModel(resultDatapoint));

            // The remaining datapoints are wrapped as DpfRegenDatapointModel so each row can show
            // its help text; the list is replaced, not appended to.
            DpfRegenParameterList.Parameters = new List<Model.DpfRegenDatapointModel>(ParameterList.Datapoints.Select(model => new Model.DpfRegenDatapointModel(model.Datapoint)));
        }

        private void HandleUpdateSuccess(string[] subString)
        {
            // Field 2 is the result code and field 3 is the text, and both are optional. Example:
            // ["x","y","0","Done"] gives result 0 and text "Done", while ["x","y","3"] gives
            // result 3 and an empty text.
            int index = 2;
            int result = 0;
            if (index < subString.Length)
            {
                result = int.Parse(subString[index++]);
            }

            string content = string.Empty;
            if (subString.Length >= 4)
            {
                content = subString[index++];
            }

            ProgressText = content;
            QuitTestEnabled = true;

            // Result 0 hides abort and shows start, but start stays disabled, so the test cannot
            // be started again from here.
            if (result == 0)
            {
                AbortTestVisible = false;
                StartTestVisible = true;
                StartTestEnabled = false;
            }
            else if (result > 0 && result < 15)
            {
                // Codes 1 to 14 get a Continue reply; codes of 15 or more and negative codes only
                // update the text and the quit button.
                Module.SendMessageResponse((short)TestCommand.OK, string.Empty);
            }
        }

        private void HandleUpdateFailure(string[] subString)
        {
            // A missing or empty field 2 counts as 0.
            int result = subString.Length > 2 && !string.IsNullOrEmpty(subString[2]) ? int.Parse(subString[2]) : 0;

            string content;
            // Text sent in field 3 always takes precedence over the built text.
            if (subString.Length > 3)
            {
                content = subString[3];
            }
            else if (resultDatapoint != null && result == (int)TestResult.TimeOut)
            {
                // UpdateAttributes is called with Value before Value is read, and
                // that value is appended after the failure label and a space.
                resultDatapoint.UpdateAttributes(DatapointAttributes.Value);
                content = Plugin.Base.Properties.Resources.TestFailedWithColon + " " + resultDatapoint.Value;
            }
            else
            {
                content = Plugin.Base.Properties.Resources.TestFailed;
            }

            ProgressText = content;
            QuitTestEnabled = true;

            // Don't allow to restart if not finished with interval
            if (result != (int)TestResult.IntervalNotCompleted)       
            { 
                // Any other result enables start again; if start is hidden, it is shown and abort
                // is hidden.
                StartTestEnabled = true;

                if (!StartTestVisible)
                {
                    StartTestVisible = true;
                    AbortTestVisible = false;
                }
            }
        }

        private void HandleSendMessageError(string[] subString)
        {
            // Field 2 is the dialog title and field 3 is the error text; both must be present.
            string title = subString[2];
            string error = subString[3];

            if (string.IsNullOrEmpty(error))
            {
                error = Plugin.Base.Properties.Resources.TestUnknownErrorMessage;
            }

            // The dialog goes out through the default MVVM Light messenger as an OK box with an
            // information icon, for example "Title : text"; the view then returns to a startable
            // state with no progress text.
            Messenger.Default.Send<DialogMessage>(new DialogMessage(title + " : " + error, null) { Button = MessageBoxButton.OK, Icon = MessageBoxImage.Information });
            ProgressText = string.Empty;
            StartTestEnabled = true;
            QuitTestEnabled = true;
            StartTestVisible = true;
        }

        /// <summary>
        /// On start test:
        /// - Send command to server to start the test
        /// </summary>
        protected override void OnStart()
        {
            // Quit stays disabled until a success, failure or error message enables it again.
            QuitTestEnabled = false;
            ProgressText = GetTestInProgressInformation();
            // The payload is the decimal value of TestCommand.StartTest (the d format writes the
            // enum's number), a § separator and 0.
            Module.SendMessageResponse((short)TestCommand.OK, string.Format("{0:d}§{1}", TestCommand.StartTest, 0));
        }

        private void OnAbort()
        {
            // Only sets the module's flag and swaps the buttons; start keeps whatever enabled
            // state it had.
            Module.SetAbortFlag(true);
            AbortTestVisible = false;
            StartTestVisible = true;
        }

        private string GetTestInProgressInformation()
        {
            // Both DEF heater tests show the heating text; every other id, including Generic
            // before any StartSpecialTest, shows the generic in-progress text.
            switch (testId)
            {
                case ProceduralTestId.DefHoseResistorHeaters:
                case ProceduralTestId.DefHeatingValve:
                    return Plugin.Torronix.Properties.Resources.HeatingActive;
                default:
                    return Plugin.Base.Properties.Resources.TestInProgress;
            }
        }
    }
}
