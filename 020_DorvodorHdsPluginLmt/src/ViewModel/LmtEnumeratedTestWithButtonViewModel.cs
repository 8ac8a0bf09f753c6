/*
 * Drives a bidirectional control test in which each item, such as each cylinder injector, gets its
 * own button. A StartTest message from the module builds the buttons and their enum values,
 * subscribes the result datapoints and hooks Module_DatapointReceived. A click sends
 * ExecuteTest with that button's enum value and locks input until an UpdateSuccess,
 * UpdateFailure or SendMessageError reply unlocks it. Replies and datapoint readings are appended
 * to one running description, which Cleanup stores as a vehicle history test result if at least
 * one button was pressed.
 */
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Lmt.Model;
using Dorvodor.Hds.Plugin.Lmt.Properties;
using Dorvodor.Hds.Plugin.Lmt.View;
using Dorvodor.Xvds;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{

    /// <summary>
    /// Support for bi-directional control buttons (e.g., 8 cylinders are represented by 8 buttons)
    /// </summary>
    public class LmtEnumeratedTestWithButtonViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Index of the button pressed most recently. It picks both the button description for the
        /// reply text and the entry of DatapointsSubscribed whose reading is recorded.
        /// </summary>
        private int currentItem;
        private string testResultDescription;
        /// <summary>
        /// Created on the first button press and not before, so Cleanup saves nothing if the
        /// technician only opened the screen.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Parallel to Buttons: entry i is the value sent to the module when button i is clicked.
        /// </summary>
        private IList<int> enumValues;
        /// <summary>
        /// Stays true until the first button press, so datapoint updates that arrive right after
        /// subscribing are not written into the description.
        /// </summary>
        private bool firstTimeEntering = true;

        /// <summary>
        /// The item whose reading was appended last, or -1 for none since the last success reply. It lets a repeated update
        /// for the same item replace its line instead of adding another.
        /// </summary>
        private int currentVehicleHistoryIndex = -1;

        /// <summary>
        /// Null at run time until the StartTest message arrives. The collection is replaced rather
        /// than cleared, so the view is told about it through RaisePropertyChanged.
        /// </summary>
        public ObservableCollection<ButtonItemModel> Buttons { get; private set; }

        /// <summary>
        /// Only initializes the first time we enter.  Establishes the base title and text for the outo control buttons
        /// </summary>
        public LmtEnumeratedTestWithButtonViewModel()
        {
            // Enable Quit Button
            QuitText = Base.Properties.Resources.Quit;
            ProgressText = Resources.ClickItemToBegin;

            // Sample buttons exist only in the designer; at run time they come from the StartTest
            // message.
            if (IsInDesignModeStatic)
            {
                Buttons = new ObservableCollection<ButtonItemModel>
                {
                    new ButtonItemModel(() => true, 0, "Cylinder 1 Injector"),
                    new ButtonItemModel(() => true, 1, "Cylinder 2 Injector"),
                    new ButtonItemModel(() => true, 2, "Cylinder 3 Injector"),
                    new ButtonItemModel(() => true, 3, "Cylinder 4 Injector"),
                    new ButtonItemModel(() => true, 4, "Cylinder 5 Injector"),
                    new ButtonItemModel(() => true, 5, "Cylinder 6 Injector"),
                    new ButtonItemModel(() => true, 6, "Cylinder 7 Injector"),
                    new ButtonItemModel(() => true, 7, "Cylinder 8 Injector")
                };
            }
        }

        /// <summary>
        /// Do not forget to unsubscribe on Cleanup
        /// </summary>
        public override void Cleanup()
        {
            // Pairs with the subscription in HandleStartTestCommand. Without it, the module keeps
            // a delegate to this view model and keeps calling it.
            Module.DatapointReceived -= Module_DatapointReceived;

            if(testResult != null)
            {
                // The accumulated text is copied in only now, so every reply and reading up to
                // closing the screen is included.
                testResult.ResultDescription = testResultDescription;
                var vehicleHistoryStorage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>();
                vehicleHistoryStorage.AddTestResult(testResult);
            }

            base.Cleanup();
        }

        /// <summary>
        /// Parses the received HDS XVDS Server message.  Since we are enumerated and with 8 options, do a little parsing ourselves as we need to track index of C# strings.
        /// </summary>
        /// <param name="fields">message parameters/fields as sent by HDS XVDS Server</param>
        public override void ParseMessage(String[] fields)
        {
            var index = default(int);

            // Fields are consumed left to right. Each handler moves index past the fields it owns,
            // and anything that is not a known command number is skipped one field at a time.
            while (index < fields.Length)
            {
                if (!int.TryParse(fields[index++], out int command))
                {
                    continue;
                }

                // Numbers that parse but are not TestCommand members are ignored, so data fields
                // are not dispatched as commands.
                if (!Enum.IsDefined(typeof(TestCommand), command))
                {
                    continue;
                }

                switch ((TestCommand)command)
                {
                    case TestCommand.StartTest:
                        HandleStartTestCommand(fields, ref index);
                        break;
                    case TestCommand.UpdateSuccess:
                        HandleUpdateSuccessMessage(fields, ref index);
                        break;
                    case TestCommand.UpdateFailure:
                        HandleUpdateFailureMessage(fields, ref index);
                        break;
                    case TestCommand.SendMessageError:
                        HandleSendMessageError(fields, ref index);
                        // Returns instead of breaking: the error handler reads from fixed
                        // positions, so nothing after it in this message is parsed.
                        return;
                }
            }
        }

        /// <summary>
        /// If we are dead in the water (success or timeout), then we need to end our test and show the results option.
        /// </summary>
        /// <param name="sender">Event emitter - Datapoint that was received</param>
        /// <param name="e">Event Argument - data received</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (firstTimeEntering)
            {
                return;
            }
            
            /*
             * If we are subscribed to a datapoint and a value has changed, this function is triggered (Module_DatapointReceived)
             * If we press multiple times, there is only a datapoint received on the last item on the first loop.  This is a Torlalor limitation (at least P6E specifics I believe).  To combat this, we will make
             * the description here and in Module_DatapointReceived match the datapoint when the value matches its description found in the 
             * datapoints subscribed array from our coordinating initial datapoint.
             *
             * This is because we need to display the test value (in descriptions) of the initial datapoint that was originally read to begin the test
             */
            if (currentItem == currentVehicleHistoryIndex && testResultDescription != null)
            {
                // The same item is reporting again, so the text after the last line break, which
                // is the previous reading for this item, is dropped and only the newest value
                // remains. Example: the first update for item 2 appends its line, and a second
                // update for item 2 replaces that line.
                testResultDescription = testResultDescription.Substring(0, testResultDescription.LastIndexOf("\r\n"));
            }
            else
            {
                // A new item. It is remembered so that a repeated update can replace its line.
                currentVehicleHistoryIndex = currentItem;
            }

            // The button index is used directly as the datapoint index, so DatapointsSubscribed
            // must have an entry at every button index.
            testResultDescription += Environment.NewLine + DatapointsSubscribed[currentItem].LongDescription + " : " + DatapointsSubscribed[currentItem].ValueWithUnit;
        }

        /// <summary>
        /// A test is begin sent down from C# side
        /// Find the datapoint we are going to look for after the test is done
        /// The datapoint to look for
        /// Find the possible values 
        /// </summary>
        /// <param name="fields">Result message from XVDS</param>
        /// <param name="fieldIndex">index pointing to the part of the message</param>
        private void HandleStartTestCommand(string[] fields, ref int fieldIndex)
        {
            // Message layout after the command: device type (skipped), datapoint id, enum
            // category, one skipped field, item count, then a description and value pair for each
            // item. Example: a count of 8 consumes 16 more fields.
            fieldIndex++; // Device Type

            // This datapoint's id is sent with every button command, and its LongDescription names
            // the saved test result.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[fieldIndex++]));
            Datapoint.UpdateDescriptions();

            var enumCategory = int.Parse(fields[fieldIndex++]);

            PopulateAssociatedParameters(enumCategory);
            ++fieldIndex;
            
            var numEnums = int.Parse(fields[fieldIndex++]);
            Buttons = new ObservableCollection<ButtonItemModel>();
            enumValues = new List<int>();
            
            for (var i = 0; i < numEnums; i++)
            {
                string description = fields[fieldIndex++];
                string value = fields[fieldIndex++];
                // int.Parse throws on a non-numeric value, so a malformed pair stops the buttons
                // from being built.
                enumValues.Add(int.Parse(value));

                // The lambda reads TestAcceptingInput each time it runs, so every button follows
                // the current lock state. i is passed by value and fixes the button's index.
                var buttonModel = new ButtonItemModel(() => TestAcceptingInput, i, description);
                buttonModel.CommandRequestedEventHandler += ButtonModel_CommandRequested;

                Buttons.Add(buttonModel);
            }

            RaisePropertyChanged(() => Buttons);
            
            // Attached after the buttons and DatapointsSubscribed are set. Cleanup detaches it.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        /// <summary>
        /// The called command was successful, that means we are kicking off the datapoint that views the results of the request
        /// </summary>
        /// <param name="fields">Result message from XVDS</param>
        /// <param name="fieldIndex">index pointing to the part of the message</param>
        private void HandleUpdateSuccessMessage(string[] fields, ref int fieldIndex)
        {
            // Unlocks the buttons that ButtonModel_CommandRequested locked.
            TestAcceptingInput = true;
            // Skips the two fields that follow a success reply.
            fieldIndex = fieldIndex + 2;
            // Uses currentItem, so the reply is credited to the last button pressed.
            ProgressText = Buttons[currentItem].Description + " -- Done.";
            // The Done line now ends the description, so the next reading starts a new line.
            currentVehicleHistoryIndex = -1;

            // A blank line before the Done line separates each item's block in the saved
            // description.
            testResultDescription += Environment.NewLine + Environment.NewLine + ProgressText;
        }

        /// <summary>
        /// The command failed, then we compile it into a string to the user of the reason it failed.
        /// </summary>
        /// <param name="fields">Result message from XVDS</param>
        /// <param name="fieldIndex">index pointing to the part of the message</param>
        private void HandleUpdateFailureMessage(string[] fields, ref int fieldIndex)
        {
            TestAcceptingInput = true;

            // The pre-increment skips one field and reads the status from the field after it.
            // GetReturnCodeStatus turns the status into text.
            var status = int.Parse(fields[++fieldIndex]);
            fieldIndex++;
            ProgressText = GetReturnCodeStatus(status);

            testResultDescription += ProgressText + Environment.NewLine;
        }

        /// <summary>
        /// Something went wrong within the CPP code or the subclassed C# code.  Display the why to the user.
        /// </summary>
        /// <param name="fields">Result message from XVDS</param>
        /// <param name="fieldIndex">index pointing to the part of the message</param>
        private void HandleSendMessageError(string[] fields, ref int fieldIndex)
        {
            TestAcceptingInput = true;
            // An absolute position, not a relative one: the module name and error text are always
            // read from fields 2 and 3, wherever the command appeared.
            fieldIndex = 2;

            string module = fields[fieldIndex++];
            string errorDescription = fields[fieldIndex++];
            if (string.IsNullOrEmpty(errorDescription))
            {
                // An empty error text falls back to a generic message, so the user still sees a
                // reason.
                errorDescription = Base.Properties.Resources.TestUnknownErrorMessage;
            }

            ++fieldIndex;
            ProgressText = $"{module} : {errorDescription}";

            testResultDescription += ProgressText + Environment.NewLine;
        }
        
        /// <summary>
        /// Button received from View.  Whether one of the buttons on the roller on the right, send a button command to ourselves.
        /// </summary>
        /// <param name="sender">The button clicked on the right!</param>
        /// <param name="index"></param>
        private void ButtonModel_CommandRequested(object sender, int index)
        {
            OnHidePreconditions();

            // Input stays locked until a success, failure or error reply arrives, so only one item
            // command is outstanding at a time.
            TestAcceptingInput = false;
            SendButtonCommand (index);
        }

        /// <summary>
        /// Sends a button command to CPP side (whether running test, moving onto next item, results, etc).  Build up a string to send.
        /// </summary>
        /// <param name="index"></param>
        private void SendButtonCommand(int index)
        {
            // From here on, datapoint updates are written into the description.
            firstTimeEntering = false;

            if(testResult == null)
            {
                // Created once and reused for all later presses, so the saved result covers the
                // whole session.
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            this.currentItem = index;
            // Example: clicking the third button sends ExecuteTest, the test datapoint id
            // as a decimal number, and enumValues[2], separated by §.
            var message = $"{(int)TestCommand.ExecuteTest}§{Datapoint.Id:d}§{enumValues[index]}";
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, message);
        }

        /// <summary>
        /// Translates the status code returned by the module into a readable message.
        /// </summary>
        /// <param name="status">status code returned by the module</param>
        /// <returns>message describing the status</returns>
        protected string GetReturnCodeStatus(int status)
        {
            // Codes not listed here fall through to the generic TestFailed message. 65535 maps to
            // the no-response-from-ECU text.
            switch (status)
            {
                case 17:
                    return Base.Properties.Resources.ServiceNotSupported;
                case 18:
                    return Base.Properties.Resources.SubFunctionNotSupportedInvalidFormat;
                case 34:
                    return Base.Properties.Resources.ConditionsNotCorrect;
                case 49:
                    return Base.Properties.Resources.RequestOutOfRange;
                case 53:
                    return Base.Properties.Resources.InvalidKey;
                case 54:
                    return Base.Properties.Resources.ExceededNumberOfAttempts;
                case 55:
                    return Base.Properties.Resources.RequiredTimeDelayNotExpired;
                case 120:
                    return Base.Properties.Resources.ResponsePending;
                case 129:
                    return Base.Properties.Resources.SchedulerFull;
                case 131:
                    return Base.Properties.Resources.VoltageOutOfRange;
                case 133:
                    return Base.Properties.Resources.ProgrammingFailure;
                case 137:
                    return Base.Properties.Resources.DeviceTypeError;
                case 153:
                    return Base.Properties.Resources.ReadyForDownload;
                case 227:
                    return Base.Properties.Resources.DeviceControlLimitsExceeded;
                case 35:
                    return Base.Properties.Resources.RoutineNotComplete;
                case 51:
                    return Base.Properties.Resources.SecurityAccessDenied;
                case 126:
                    return Base.Properties.Resources.SubFunctionNotSupportedInSession;
                case 19:
                    return Base.Properties.Resources.IncorrectMessageLength;
                case 36:
                    return Base.Properties.Resources.RequestSequenceError;
                case 65535:
                    return Base.Properties.Resources.TestNoResponseFromECU;
                default:
                    return Base.Properties.Resources.TestFailed;
            }
        }
    }
}
