/*
 * Drives a guided test screen from status messages sent by the test engine, where each message
 * arrives as a string array whose field 0 is a numeric message ID that ParseMessage uses to pick a
 * handler. The handlers read their data from field 2 onward. They update ProgressText,
 * TestAcceptingInput, StartButtonEnabled and the four button-visibility flags, and some of them
 * answer through Module.SendMessageResponse. Message 201 must arrive before a success message for
 * certain tests, because it sets testID and testDatapoint, which later handlers read. The
 * visibility setters keep the buttons mostly exclusive: making one button visible hides the others
 * that would conflict with it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Interface;
using Dorvodor.Hds.Plugins.Lmt.Properties;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class ProceduralTestViewModel : LmtPluginViewModel
    {
        /// <summary>
        /// Read from field 4 of message 201 and 0 until then. It selects the confirmation dialog in
        /// OnStart (15 and 34), the completion wording and the special branches in
        /// HandleUpdateSuccess.
        /// </summary>
        private int testID;
        /// <summary>
        /// Null until message 201 creates it, yet GetTestCompletedMessage reads its LongDescription
        /// for the listed test IDs.
        /// </summary>
        private IXvdsDatapoint testDatapoint;
        private bool abortButtonVisible;
        private bool continueButtonVisible;
        private List<IXvdsDatapoint> subscribedDps = new List<IXvdsDatapoint>();
        private List<IXvdsDatapoint> associatedDps = new List<IXvdsDatapoint>();

        public ProceduralTestViewModel() : base() 
        {
            ProgressText = "Press Start to begin.";
        }

        public bool ContinueButtonVisible
        {
            get { return continueButtonVisible; }
            set
            {
                // Set returns true only on an actual change, so setting true again does not hide
                // the other buttons again. Setting the others to false cannot loop back here,
                // because their setters act only on true.
                if (Set(nameof(ContinueButtonVisible), ref continueButtonVisible, value))
                {
                    if (value == true)
                        AbortButtonVisible = StopButtonVisible = StartButtonVisible = false;
                }
            }
        }

        /// <summary>
        /// A new RelayCommand is built on each read. Quit is allowed only while input is accepted
        /// and the Abort button is hidden.
        /// </summary>
        public override ICommand QuitTestCommand => new RelayCommand(
                                                        () => OnQuit(),
                                                        () => TestAcceptingInput && !AbortButtonVisible);

        public ICommand AbortTestCommand => new RelayCommand(
                                                        () => OnAbort(),
                                                        () => TestAcceptingInput);
        
        public bool AbortButtonVisible
        {
            get { return abortButtonVisible; }
            set
            {
                // Making Abort visible hides Start, Stop and Continue.
                if (Set(nameof(AbortButtonVisible), ref abortButtonVisible, value))
                {
                    if (value == true)
                        StartButtonVisible = StopButtonVisible = ContinueButtonVisible = false;
                }
            }
        }

        public override bool StartButtonVisible
        {
            get { return base.StartButtonVisible; }
            set {
                // Unlike Abort and Continue, this always passes the value to the base and reacts
                // even when the value is unchanged. It hides Abort and Continue but leaves Stop as
                // it is.
                base.StartButtonVisible = value;
                if (value == true)
                    AbortButtonVisible = ContinueButtonVisible = false;
            }
        }

        public override bool StopButtonVisible
        {
            get { return base.StopButtonVisible; }
            set
            {
                // Hides Abort and Continue but not Start, so Start and Stop can be visible
                // together.
                base.StopButtonVisible = value;
                if (value == true)
                    AbortButtonVisible = ContinueButtonVisible = false;
            }
        }

        public override void ParseMessage(string[] fields)
        {
            short messageId = 0;
            // Throws if field 0 is not a number in Int16 range. IDs not listed below are ignored
            // without any reply.
            messageId = Int16.Parse(fields[0]);
            switch (messageId)
            {
                case 201:
                    HandleStartSpecialTestMessage(fields);
                    break;
                case 206:
                    HandleUpdateSuccess(fields);
                    break;
                case 217:
                    HandleUpdateFailure(fields);
                    break;
                case 203:
                    HandleSendMessageError(fields);
                    break;
                case 208:
                    HandleSetLabelCommand(fields);
                    break;
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            Module.UnsubscribeDatapoints();
        }

        protected override void OnStart()
        {
            // Input is disabled before the dialog is shown. For tests 15 and 34 the start command
            // is sent only from the dialog callback, and only when the user chooses OK.
            TestAcceptingInput = false;
            ProgressText = Resources.TestInProgress;
            if(testID == 15)
            {            
                DialogMessage dialogMessage =new DialogMessage(
                                                       Resources.ResetKamWarn,
                                                       res => OnStartIfMessageButtonOk(res));
                dialogMessage.Button = MessageBoxButton.OKCancel;
                Messenger.Default.Send(dialogMessage);
            }
            else if (testID == 34)
            {                
                DialogMessage dialogMessage = new DialogMessage(
                                                       Resources.TransmissionAdapts,                           
                                                       res => OnStartIfMessageButtonOk(res));
                dialogMessage.Button = MessageBoxButton.OKCancel;
                Messenger.Default.Send(dialogMessage);
            }
            else
                SendProceduralTestStartCommand();
        }

        protected override void OnStop()
        {
            TestAcceptingInput = false;
            // The d format writes the command as its integer value. Unlike OnAbort, this sends the
            // abort to the engine directly.
            Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.ABORT_TEST));
            StartButtonVisible = true;
        }

        private void OnStartIfMessageButtonOk(MessageBoxResult result)
        {
            if (result == MessageBoxResult.OK)
                SendProceduralTestStartCommand();
            else
            {
                ProgressText = "Press Start to begin.";
                TestAcceptingInput = true;
            }
        }

        private void SendProceduralTestStartCommand()
        {
            // The start command and a second value of 0 are joined by a § separator.
            Module.SendMessageResponse(0, string.Format("{0:d}§{1:d}", TestCommand.START_TEST, 0));
        }

        private void OnAbort()
        {   
            // Abort only sets the module flag. No message is sent here.
            Module.SetAbortFlag(true);
            TestAcceptingInput = false;
            StartButtonVisible = true;
        }

        private void HandleStartSpecialTestMessage(string[] subString)
        {
            // Field layout: [2] datapoint ID, [3] count of associated parameters, [4] test ID.
            int strIdx = 2;
            uint newDPId = UInt32.Parse(subString[strIdx++]);
            testDatapoint = Module.CreateDatapoint(newDPId);
            testDatapoint.UpdateDescriptions();
            int parmIdCount = Int32.Parse(subString[strIdx++]);
            testID = Int32.Parse(subString[strIdx++]);
            PopulateAssociatedParameters(parmIdCount);
            // Subscription starts only after the associated parameters have been populated, with
            // DatapointsSubscribed passed as the callback.
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        private string GetTestCompletedMessage()
        {
            string retMessage = String.Empty;
            switch (testID)
            {
                case 13:
                case 15:
                case 18:
                case 19:
                case 21:
                case 24:
                case 35:
                case 36:
                case 37:
                case 105:
                    // For example, testID 15 gives the datapoint's long description followed by
                    // the Successful text. Any unlisted ID falls back to the generic completed
                    // text.
                    retMessage = String.Format("{0} {1}", testDatapoint.LongDescription, Resources.Successful);
                    break;
                default:
                    retMessage = Resources.TestCompleted;
                    break;
            }
            return retMessage;
        }

        private void HandleUpdateSuccess(string[] subString)
        {
            int strIdx = 2;
            int retStatus = 0;
            // A missing or empty status counts as 0. If field 2 is empty, strIdx stays at 2, so
            // the text read below is that same empty field.
            if (strIdx < subString.Length && !String.IsNullOrEmpty(subString[strIdx]))
                retStatus = Int32.Parse(subString[strIdx++]);
            string errorString = String.Empty;
            // Text from the engine is used only when at least four fields arrive. An empty text is
            // replaced by a default in some cases.
            if (subString.Length >= 4)
                errorString = subString[strIdx++];
            switch (retStatus)
            {
                case 0: //Update Success
                    StartButtonVisible = true;
                    if (String.IsNullOrEmpty(errorString))
                        errorString = GetTestCompletedMessage();
                    break;
                case 10:
                    StartButtonVisible = true;
                    break;
                case 3: //Additional Update Messages  
                    if (String.IsNullOrEmpty(errorString))
                        errorString = Resources.TestInProgress;
                    break;
                case 13:
                    if (testID == 31) // Special case for Clutch Fluid qualitiy test.
                        errorString = Resources.Fuid_qualityWaitForIncreasedEngineSpeed;
                    else
                        errorString = Resources.TestWaitForIncreasedEngineSpeed;
                    break;
                case 15:
                    // Tests 38 and 40 switch to Stop and the others to Continue. Each setter hides
                    // the conflicting buttons.
                    if(testID == 38 || testID == 40)
                        StopButtonVisible = true;
                    else
                        ContinueButtonVisible = true;
                    break;
                case 16:
                    StartButtonVisible = true;
                    errorString = Resources.TestCompleted;
                    break;
                default:
                    if (String.IsNullOrEmpty(errorString))
                        errorString = Resources.TestCompleted;
                    break;
            }
            ProgressText = errorString;
            // Only status 3 blocks input, and only 15 and 16 enable Start. For example, status 13
            // shows the engine-speed text, accepts input, disables Start and, being between 1 and
            // 14, gets the "0" reply.
            TestAcceptingInput = retStatus != 3;
            StartButtonEnabled = retStatus == 15 || retStatus == 16;
            // Statuses 0, 15 and 16 or above get no reply.
            if (retStatus > 0 && retStatus < 15)
                Module.SendMessageResponse(0, "0");
        }

        private void HandleUpdateFailure(string[] subString)
        {
            int strIdx = 2;
            // The status in field 2 is required here, and a missing or non-numeric field throws.
            int retStatus = Int32.Parse(subString[strIdx]);
            string errorString = String.Empty;
            // With more than three fields, field 3 replaces the status lookup entirely, even when
            // it is empty.
            if (subString.Length > 3)
            {
                strIdx++;
                errorString = subString[strIdx++];
            }
            else
            {
                switch (retStatus)
                {
                    case -1:
                        errorString = Resources.TestNotStarted;
                        break;
                    case 2:
                        errorString = Resources.TestAborted;
                        break;
                    case 4:
                        errorString = Resources.TestIncorrectConditions;
                        break;
                    case 5:
                        errorString = Resources.TestNotsupported;
                        break;
                    case 6:
                        errorString = Resources.TestUnKnownResult;
                        break;
                    case 11:
                        errorString = Resources.TestNoResponseFromECU;
                        break;
                    case 14:
                        errorString = Resources.TestConnectionInterruption;
                        break;
                    default:
                        errorString = Resources.TestFailed;
                        break;
                }
            }
            ProgressText = errorString;
            TestAcceptingInput = true;
            // The chained assignment gives both flags the same value. Status 14 hides and disables
            // Start, and every other failure shows and enables it.
            StartButtonEnabled = StartButtonVisible = !(retStatus == 14);
        }

        private void HandleSetLabelCommand(string[] subString)
        {
            int strIdx = 2;
            int labelCmd = Int32.Parse(subString[strIdx++]);
            // For command 105, field 3 holds a code that chooses which button becomes visible.
            if (labelCmd == 105) // Set Button Text Command
            {
                int labelTextCode = Int32.Parse(subString[strIdx++]);
                GetTextForStartButton(labelTextCode);
                // Start is enabled only when it is visible after that choice. For example, code 0
                // enables it, code 2 shows Abort and disables Start.
                StartButtonEnabled = StartButtonVisible;
            }
            // Every label message is answered with "0", whatever the command.
            Module.SendMessageResponse(0, "0");
        }

        private void HandleSendMessageError(string[] subString)
        {
            int strIdx = 2;
            // Field layout: [2] title, [3] text, [4] a number that is parsed but not used, [5]
            // icon.
            string title = subString[strIdx++];
            string message = subString[strIdx++];
            if (String.IsNullOrEmpty(message))
                message = Resources.TestUnknownErrorMessage;
            // The parse result is discarded, so this only throws if field 4 is not a number.
            Int32.Parse(subString[strIdx++]);
            // An empty icon field gives 16, which MessageBoxImage defines as Error.
            int img = String.IsNullOrEmpty(subString[strIdx]) ? 16 : Int32.Parse(subString[strIdx]);
            // The dialog has no callback, so it only informs the user. The screen then returns to
            // its initial ready state.
            var messageBoxMessage = new DialogMessage(
                                                        string.Format("{0} : {1}", title, message),
                                                        null)
            {
                Icon = (MessageBoxImage)img
            };

            Messenger.Default.Send(messageBoxMessage);
            ProgressText = "Press Start to begin.";
            StartButtonEnabled = true;
            StartButtonVisible = true;
            TestAcceptingInput = true;
        }

        private void GetTextForStartButton(int buttonTextId)
        {
            // Codes 0, 4, 3 and 2 show Start, Stop, Continue and Abort. Other codes leave all
            // buttons unchanged.
            switch (buttonTextId)
            {
                case 0: 
                    StartButtonVisible = true;
                    break;
                case 4: // CLEAR USER CODE
                    StopButtonVisible = true;
                    break;
                case 3: 
                    ContinueButtonVisible = true;
                    break;
                case 2: 
                    AbortButtonVisible = true;
                    break;
                default:
                    break;
            }
        }
    }
}
