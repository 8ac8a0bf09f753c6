/*
 * Guides entry of a module's service password and records the outcome in vehicle history. The
 * module's start message names the value to request and supplies the instructions. Typing a
 * password enables Start, which sends the password back upper-cased. Success or failure messages
 * update the buttons and append a line to a running description, and a failure leaves input open
 * for another try. Cleanup stores that description as a test result only if a start message
 * arrived and at least one attempt finished.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Ralvomex.Properties;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
    public class BackdoorPasswordViewModel : PluginViewModelBase
    {
        private ICommand textValidateCommand;
        private string requestedValueName;
        /// <summary>
        /// Null until the first outcome; each success or failure adds one line, so a retried
        /// password leaves several lines.
        /// </summary>
        private string testResultDescription;

        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Start stays disabled until a password is typed, and Quit starts out labelled Cancel.
        /// </summary>
        public BackdoorPasswordViewModel() : base()
        {
            if (IsInDesignMode)
            {
                ProgressText =
                    "blah blah blah blah blah blah blah blah blah blah" + Environment.NewLine +
                    "blah blah blah blah blah blah blah blah blah blah-blah blah blah blah blah blah blah blah blah blah" + Environment.NewLine +
                    "blah blah blah blah blah blah blah blah blah blah-blah blah blah blah blah blah blah blah blah blah";
                RequestedValueName = "The Thing Needed";
            }
            StartTestEnabled = false;
            QuitTestEnabled = true;
            QuitText = Resources.Cancel;
        }

        public string RequestedValueName
        {
            get
            {
                return requestedValueName;
            }
            private set
            {
                Set(ref requestedValueName, value);
            }
        }

        /// <summary>
        /// Raises no change notification; the Start button follows it only when TextValidateCommand
        /// runs or a failure message arrives.
        /// </summary>
        public string PasswordValue { get; set; }

        public ICommand TextValidateCommand
        {
            get
            {
                return textValidateCommand
                    ?? (textValidateCommand = new RelayCommand(OnTextValidateCommand));
            }
        }

        public override void ParseMessage(string[] fields)
        {
            int index = 0;

            // fields[0] holds the message type; unrecognised types are ignored, and a non-numeric
            // type makes Int16.Parse throw.
            switch (Int16.Parse(fields[index++]))
            {
                case (short)MessageType.mtSpecialTest:
                    HandleStartSpecialTestMessage(fields, index);
                    break;

                case (short)MessageType.mtSpecialTestSuccess:
                    HandleUpdateSuccess(fields);
                    break;

                // Reopens input so the user can correct the password; Start is enabled again only
                // if a password is still entered.
                case (short)MessageType.mtSpecialTestFail:
                    TestAcceptingInput = true;
                    ProgressText = fields.Length > 1
                        ? fields[1]
                        : Resources.BackdoorPasswordFailed;
                    StartTestEnabled = !String.IsNullOrEmpty(PasswordValue);
                    QuitTestEnabled = true;
                    testResultDescription +=
                        Resources.BackdoorPasswordFailed + Environment.NewLine;
                    break;
            }
        }

        /// <summary>
        /// Sends the command number and the upper-cased password joined by §, so a typed ab12 goes
        /// out as the number followed by §AB12.
        /// </summary>
        protected override void OnStart()
        {
            TestAcceptingInput = false;
            Module.SendMessageResponse(0,
                string.Format("{0:d}§{1}", TestCommand.sendTestString, PasswordValue.ToUpper()));
        }

        /// <summary>
        /// Saving needs both the result created by the start message and at least one recorded
        /// outcome; cancelling before any attempt stores nothing.
        /// </summary>
        public override void Cleanup()
        {
            if (testResult != null && !String.IsNullOrEmpty(testResultDescription))
            {
                testResult.ResultDescription = testResultDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>()
                    .AddTestResult(testResult);
            }
        }

        private void HandleStartSpecialTestMessage(string[] fields, int fieldIndex)
        {
            // The caller passes index 1, and this skip moves past fields[1], so fields[2] is the
            // datapoint id, fields[3] the associated count and fields[4] to fields[6] the three
            // instruction paragraphs.
            fieldIndex++;
            uint vdsId = UInt32.Parse(fields[fieldIndex++]);
            Datapoint = Module.CreateDatapoint(vdsId);
            Datapoint.UpdateAttributes(Xvds.DatapointAttributes.All);
            Datapoint.UpdateDescriptions();

            int count = Int32.Parse(fields[fieldIndex++]);
            PopulateAssociatedParameters(count);

            var ProgressTextLines = new List<String>();
            ProgressTextLines.Add(fields[fieldIndex++]);
            ProgressTextLines.Add(fields[fieldIndex++]);
            ProgressTextLines.Add(fields[fieldIndex++]);

            ProgressText = string.Join(
                Environment.NewLine + Environment.NewLine,
                ProgressTextLines);

            RequestedValueName = Datapoint.LongDescription;

            testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
        }

        private void OnTextValidateCommand()
        {
            StartTestEnabled = !String.IsNullOrEmpty(PasswordValue);
        }

        private void HandleUpdateSuccess(string[] fields)
        {
            TestAcceptingInput = true;
            // Start is disabled so the accepted password is not sent again, and Quit becomes
            // Close.
            StartTestEnabled = false;
            QuitTestEnabled = true;
            QuitText = Resources.Close;
            testResultDescription +=
                Resources.ResetPasswordSuccessful + Environment.NewLine;
            ProgressText = Resources.ResetPasswordSuccessfulInformation;
        }
    }
}
