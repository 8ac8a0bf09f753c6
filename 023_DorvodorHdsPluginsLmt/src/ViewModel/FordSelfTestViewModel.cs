/*
 * Runs a guided self-test and reports its progress and any fault codes. ParseMessage dispatches on
 * the code in the first field. A 201 message sets an instruction prompt, a 206 updates progress
 * and acknowledges the engine, and a 217 ends the test with a result message and, when supplied, a
 * parsed fault list. OnStart clears old faults before handing off to the base start, and OnAbort
 * only raises the module's abort flag. The start and abort buttons are kept mutually exclusive
 * through their property setters.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Common.Models;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class FordSelfTestViewModel : LmtPluginViewModel
    {
        private bool abortButtonVisible;

        public FordSelfTestViewModel()
        {
            this.ProgressText = "Press start to begin.";
            this.Faults = new ObservableCollection<FaultModel>();
            if (IsInDesignModeStatic)
            {
                this.Faults.Add(new FaultModel { Id = "C1155", Description = "Left Front Wheel Speed Sensor Short To Ground" });
                this.Faults.Add(new FaultModel { Id = "C1154", Description = "Right Front Wheel Speed Sensor Short To Ground" });
            }
        }

        public ObservableCollection<FaultModel> Faults { get; private set; }

        /// <summary>
        /// Computed from Faults, so it raises no change notice of its own; code that changes Faults
        /// raises HasFaults by hand.
        /// </summary>
        public bool HasFaults => Faults.Count > 0;

        public ICommand AbortTestCommand
        {
            get { return new RelayCommand(this.OnAbort); }
        }

        /// <summary>
        /// Only the first message in the array is read, and fields[0] must parse as a short, so an
        /// empty or non-numeric first field throws. Codes other than 201, 206 and 217 are ignored.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            switch (short.Parse(fields[0]))
            {
                case 201:
                    this.HandleStartSpecialTestMessage(fields);
                    break;
                case 206:
                    this.HandleUpdateSuccess(fields);
                    break;
                case 217:
                    this.HandleUpdateFailure(fields);
                    break;
            }
        }

        protected override void OnStart()
        {
            // Clears the previous run's faults before the base start, so the list and HasFaults
            // show an empty result while the new test runs.
            Faults.Clear();
            RaisePropertyChanged(() => Faults);
            RaisePropertyChanged(() => HasFaults);
            base.OnStart();
        }

        protected void OnAbort()
        {
            // Only sets the flag on the module; no button or progress text changes here.
            Module.SetAbortFlag(true);
        }

        /// <summary>
        /// Showing the start button always hides the abort button; hiding it changes nothing else.
        /// </summary>
        public override bool StartButtonVisible
        {
            get => base.StartButtonVisible;
            set
            {
                base.StartButtonVisible = value;
                if (value)
                {
                    AbortButtonVisible = false;
                }
            }
        }

        public bool AbortButtonVisible
        {
            get => abortButtonVisible;
            set
            {
                // Acts only when the value actually changes. Turning abort on hides the start
                // button, and the two setters stop calling each other because setting
                // StartButtonVisible to false does not touch this property.
                if (Set(ref abortButtonVisible, value))
                {
                    if (value)
                    {
                        StartButtonVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the progress code at field 2 and sets the matching prompt; unknown codes keep the
        /// previous text.
        /// </summary>
        private void HandleUpdateSuccess(string[] subString)
        {
            int currentMessageIndex = 2; // 0 = message type, 1 = source(for TOT_UPDATE_ITEM_NORMAL we ignore this)
            int updateProgressCode = int.Parse(subString[currentMessageIndex++]);
            switch (updateProgressCode)
            {
                // Code 0 ends the test: input and the start button come back, and it returns
                // before the acknowledgement below.
                case 0:
                    this.ProgressText = "Test Successful! No fault codes were set.";
                    this.TestAcceptingInput = true;
                    this.StartButtonVisible = true;
                    return;
                case 3:
                    this.ProgressText = "Test in progress...";
                    break;
                case 7:
                    this.ProgressText = "Self Test initiated. Please wait for fault codes.";
                    break;
                case 8:
                    this.ProgressText = "Test initiated. Press and release the brake pedal and the parking brake. Turn the steering wheel, cycle the Over Drive Switch, the 4 X 4 Switch, and all Speed Control switches. Depress the clutch if present.";
                    break;
            }

            // Every other code, listed or not, is acknowledged with the payload "0".
            Module.SendMessageResponse(0, "0");
        }

        /// <summary>
        /// Maps the result code at field 2 to a message. It then optionally reads a data-type field
        /// and, for type 2, the fault list. The start button and input always return at the end.
        /// </summary>
        private void HandleUpdateFailure(string[] subString)
        {
            int currentMessageIndex = 2; // 0 = message type, 1 = source (for TOT_UPDATE_ITEM_ERROR we ignore this)
            int updateProgressCode = int.Parse(subString[currentMessageIndex++]);
            switch (updateProgressCode)
            {
                case 1:
                    // test failed, DTCs present
                    this.ProgressText = "Test complete. Some faults were set during the test.";
                    break;
                case 2:
                    // test aborted
                    this.ProgressText = "Test aborted.";
                    break;
                case 4:
                    // conditions not enabled to run test
                    this.ProgressText = "Conditions needed to run the test are not correct. Check the conditions and retry the test.";
                    break;
                case 5:
                    // test not supported
                    this.ProgressText = "Test not supported.";
                    break;
                case 6:
                    // unknown
                    this.ProgressText = "Unknown test result.";
                    break;
                case 9:
                    this.ProgressText = "Test failed. Could not retrieve the fault codes.";
                    break;
                case 14:
                    // connection error
                    this.ProgressText = "Connection to the vehicle is lost. Click the Quit button to end the test.";
                    break;
                default:
                    this.ProgressText = "Test failed.";
                    break;
            }

            // If there's data to be had, then it's the DTC data; get those.
            if (currentMessageIndex < subString.Length && subString[currentMessageIndex] != string.Empty)
            {
                // A missing or empty field 3 skips fault parsing and leaves the old Faults list in
                // place; any data type other than 2 is read and ignored.
                int dataTypeCode = int.Parse(subString[currentMessageIndex++]);
                if (dataTypeCode == 2)
                {
                    // DTC data
                    string dtcID = string.Empty;
                    string dtcDesc = string.Empty;
                    // The list holds semicolon-separated ID=Description entries. For example,
                    // C1155=Left sensor;;X adds only C1155, since the empty entry and X contain no
                    // '='. When an entry has several '=', only the first two parts are kept.
                    string[] dtcStrings = subString[currentMessageIndex++].Split(new char[] { ';' });
                    Faults.Clear();
                    for (int i = 0; i < dtcStrings.Length; ++i)
                    {
                        string[] thisDTC = dtcStrings[i].Split(new char[] { '=' });
                        if (thisDTC.Length != 1)
                        {
                            dtcID = thisDTC[0];
                            dtcDesc = thisDTC[1];
                            Faults.Add(new FaultModel { Description = dtcDesc, Id = dtcID });
                        }
                    }

                    this.RaisePropertyChanged(() => HasFaults);
                }
            }

            this.StartButtonVisible = true;
            this.TestAcceptingInput = true;
        }

        /// <summary>
        /// Reads the display code at field 4: codes 5 and 10 set one prompt, and codes 6 and 17 set
        /// another. Any other code leaves the progress text unchanged.
        /// </summary>
        private void HandleStartSpecialTestMessage(string[] subString)
        {
            int specialTestFieldIndex = 4; // 0 = message type, 1 = source, 2 = application ID (non-zero when special test is EOBD), 3 = reserved
            int displayCode = int.Parse(subString[specialTestFieldIndex++]);
            if (displayCode == 5 || displayCode == 10)
            {
                this.ProgressText = "Verify that the key is in the on position. Do not start the engine.";
            }
            else if (displayCode == 6 || displayCode == 17)
            {
                this.ProgressText = "Start engine. Allow engine to reach normal operating temperature.";
            }
        }
    }
}
