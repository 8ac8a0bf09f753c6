/*
 * Drives a numeric or bidirectional actuator test from module messages and user input.
 * ParseMessage walks a field array. A 201 message binds the test datapoint, loads its limits and
 * units, builds tick marks and subscribes live data. 206 and 217 messages report success or
 * failure and add lines to a running result text. OnStart validates the entered value and sends
 * Start carrying it, the tick commands step that value and resend it while running, and OnStop
 * sends Stop. Recordable tests record between start and stop and save to vehicle history on stop;
 * other tests save their text on quit.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Belviria.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Resources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Belviria.ViewModel
{
    /// <summary>
    /// A ViewModel that can be used for numeric and bidirectional tests.
    /// </summary>
    public class BelviriaNumericTestViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Shared recording service. Its Datapoints list is swapped for this test's subscribed
        /// datapoints on the 201 message and put back in Cleanup.
        /// </summary>
        private readonly IRecordingService recordingService;

        /// <summary>
        /// Tick values.
        /// </summary>
        private readonly List<string> ticks = new();

        /// <summary>
        /// Maintains the current test running state.
        /// </summary>
        private bool testRunning;

        /// <summary>
        /// Text typed by the user or set from a tick mark. It is parsed as a double only when
        /// validated or when stepping ticks.
        /// </summary>
        private string? enteredValue;
        /// <summary>
        /// Shows the Unknown resource text until the module or live data reports a value.
        /// </summary>
        private string? currentValue = Properties.Resources.Unknown;
        /// <summary>
        /// Index into ticks of the tick last chosen by the increment or decrement command.
        /// </summary>
        private int lastSelectedTick;

        /// <summary>
        /// Accumulates test step descriptions, for posting to the vehicle history.
        /// </summary>
        private string? testResultsDescription;

        /// <summary>
        /// Created once from the first bound datapoint's long description and then reused. It
        /// receives the accumulated text when saved.
        /// </summary>
        private VehicleHistoryTestResult? testResult;
        /// <summary>
        /// The recording service's datapoint list as it was before this test replaced it. Cleanup
        /// restores it.
        /// </summary>
        private IList<IXvdsDatapoint>? originalRecordingDatapoints;
        /// <summary>
        /// True only for the test ids that IsTestRecordable accepts. It decides whether Start
        /// begins a recording, and whether the result is saved on stop or on quit.
        /// </summary>
        private bool testIsRecorded;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelviriaNumericTestViewModel()
        {
            // Sample limits and values are set only in the designer. The recording service is
            // resolved below in both cases.
            if (IsInDesignModeStatic)
            {
                // Code runs in Blend --> create design time data.
                ProgressText = Resources.EnterValueAndStart;
                MinimumValue = "0";
                MaximumValue = "100";
                CurrentValue = "60";
                IsDefaultProceduralTest = true;
            }

            recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
        }

        /// <summary>
        /// Lower limit for the selected datapoint.
        /// </summary>
        public string? MinimumValue { get; set; }

        /// <summary>
        /// Upper limit for the selected datapoint.
        /// </summary>
        public string? MaximumValue { get; set; }

        /// <summary>
        /// Units for the datapoint value.
        /// </summary>
        public string? Units { get; set; }

        /// <summary>
        /// Value indicating whether the numeric test is implemented as a Pid test (otherwise, it's a procedural test).
        /// </summary>
        public bool IsDefaultProceduralTest { get; set; }

        /// <summary>
        /// Value indicating whether the UNITS view is visible.
        /// </summary>
        public bool UnitsNotEmpty
        {
            // Computed from Units, so it raises no change notification of its own. The 201 handler
            // raises it after setting Units.
            get { return Units != null && Units.Length > 0; }
        }

        /// <summary>
        /// Entered value.
        /// </summary>
        public string? EnteredValue
        {
            get { return enteredValue; }
            set
            {
                // Set returns false when the value is unchanged. So the prompt is reset only on a
                // real change, and only while no test is running.
                if (Set(ref enteredValue, value))
                {
                    if (!testRunning)
                    {
                        ProgressText = Resources.EnterValueAndStart;
                    }
                }
            }
        }

        /// <summary>
        /// Current value.
        /// </summary>
        public string? CurrentValue
        {
            get { return currentValue; }
            private set { Set(ref currentValue, value); }
        }

        #region Commands

        /// <summary>
        /// Increments the current value to the next highest tick mark.
        /// </summary>
        public ICommand IncrementTick
        {
            // A new command is built on every read. It can execute only while TestAcceptingInput
            // is true, which OnStart clears and a success or failure message sets again.
            get { return new RelayCommand(OnIncrementTick, () => TestAcceptingInput); }
        }

        /// <summary>
        /// Decrements the current value to the next lowest tick mark.
        /// </summary>
        public ICommand DecrementTick
        {
            get { return new RelayCommand(OnDecrementTick, () => TestAcceptingInput); }
        }

        #endregion

        /// <summary>
        /// Handler for when datapoints are received
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The event args, containing the datapoints received.</param>
        private void Module_DatapointReceived(object? sender, DatapointReceivedEventArgs e)
        {
            // Only readings for the test's own datapoint change CurrentValue; other subscribed
            // datapoints are ignored here.
            if (Datapoint != null && e.Datapoint.Id == Datapoint.Id)
            {
                CurrentValue = e.Datapoint.ValueWithUnit;
            }
        }

        /// <summary>
        /// Stop this test.
        /// </summary>
        protected override void OnStop()
        {
            testRunning = false;
            ProgressText = Resources.TestCompleted;

            StartTestVisible = true;
            StopTestVisible = false;

            QuitTestEnabled = true;
            TestAcceptingInput = true;
            // StopRecording acts only while a recording of a recordable test is running. In that
            // case it saves the result to history and clears the text.
            if (testResult != null)
            {
                StopRecording();
            }

            // The command goes out as its numeric enum value, then the § separator, then an empty
            // parameter.
            Module.SendMessageResponse(0, $"{TestCommand.Stop:d}§");
        }

        /// <summary>
        /// Start the test.
        /// </summary>
        protected override void OnStart()
        {
            // An invalid entry clears EnteredValue, which also resets the prompt if no test is
            // running, and nothing is sent.
            if (!ValidateEntry(EnteredValue!, MinimumValue!, MaximumValue!))
            {
                EnteredValue = string.Empty;
                return;
            }

            // The UI switch and the recording start happen only on the first start. Later calls
            // while running, such as from the tick commands, just resend Start with the new value.
            if (!testRunning)
            {
                ProgressText = Resources.TestInProgress;

                StartTestVisible = false;
                StopTestVisible = true;

                QuitTestEnabled = false;
                TestAcceptingInput = false;

                if (testIsRecorded)
                {
                    StartRecording();
                }
            }

            testRunning = true;

            // Example: an entered value of 45 is sent as the Start command's numeric value, then
            // §, then 45.
            Module.SendMessageResponse(0, $"{TestCommand.Start:d}§{EnteredValue}");
        }

        /// <summary>
        /// Parses a message for start, update success, and update failed.
        /// </summary>
        /// <param name="fields"></param>
        public override void ParseMessage(string[] fields)
        {
            // fields may hold several messages in a row. Each pass reads a message type, and the
            // handler moves fieldIndex past that message's fields. A non-numeric field is skipped,
            // because the post-increment advances the index even when parsing fails.
            int fieldIndex = 0;
            while (fieldIndex < fields.Length)
            {
                if (short.TryParse(fields[fieldIndex++], out short messageType))
                {
                    switch (messageType)
                    {
                        case 201:
                            // The start handler reads fixed positions in fields. It returns the
                            // index after them: 6 for a full message, or 1 when the message is too
                            // short.
                            fieldIndex = HandleStartSpecialTestMessage(fields);
                            break;
                        case 206:
                            HandleUpdateSuccessMessage(fields, ref fieldIndex);
                            break;
                        case 217:
                            HandleUpdateFailureMessage(ref fieldIndex);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Validates an entered value against a minimum and maximum range.
        /// </summary>
        /// <param name="entry">The entered value.</param>
        /// <param name="minimum">The minimum range.</param>
        /// <param name="maximum">The maximum range.</param>
        /// <returns></returns>
        public static bool ValidateEntry(string entry, string minimum, string maximum)
        {
            // Each failing check sends a DialogMessage through the default Messenger, and
            // validation stops at the first failure.
            if (string.IsNullOrWhiteSpace(entry))
            {
                DialogMessage dlg = new(Base.Properties.Resources.PleaseEnterValue, null);
                Messenger.Default.Send(dlg);
                return false;
            }

            if (!double.TryParse(entry, out double value))
            {
                DialogMessage dlg = new(Base.Properties.Resources.EnteredValueNotNumber, null);
                Messenger.Default.Send(dlg);
                return false;
            }

            // The range is checked only when both limits parse, so a missing or non-numeric limit
            // lets any number pass. Example: limits 0 and 100 reject 150 but accept 100.
            if (double.TryParse(minimum, out double min) && double.TryParse(maximum, out double max))
            {
                if (value < min || value > max)
                {
                    DialogMessage dlg = new(Base.Properties.Resources.EnteredValueOutOfRange, null);
                    Messenger.Default.Send(dlg);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only these three test ids record live data. All other ids save only their text result.
        /// </summary>
        private bool IsTestRecordable(ProceduralTestId testId)
        {
            if (testId == ProceduralTestId.EGRActuation || testId == ProceduralTestId.VNTActuation || testId == ProceduralTestId.CommonRailPressureTest)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a START SPECIAL TEST message received from the truck.
        /// </summary>
        /// <param name="subString"></param>
        private int HandleStartSpecialTestMessage(string[] subString)
        {
            // Expected layout is [0] message type, [1] module ID, [2] datapoint UDI, [3] category
            // and [4] procedural test id, with at least six fields. Trace: the index goes 2, 3, 4,
            // 5 and the method returns 6, so field [5] is passed over.
            int fieldIndex = 1;

            if (subString.Length < 6)
            {
                return fieldIndex;
            }

            fieldIndex++; // skip module ID
            uint udi = uint.Parse(subString[fieldIndex++]);
            Datapoint = Module.CreateDatapoint(udi);

            int category = int.Parse(subString[fieldIndex++]);
            // The category from field [3] is applied before the datapoint's limits are read and
            // before DatapointsSubscribed is subscribed below.
            PopulateAssociatedParameters(category);
            if (Datapoint != null)
            {
                Datapoint.UpdateDescriptions();
                Datapoint.UpdateAttributes(DatapointAttributes.Description
                    | DatapointAttributes.MinEnglishValue | DatapointAttributes.MaxEnglishValue
                    | DatapointAttributes.MinMetricValue | DatapointAttributes.MaxMetricValue);

                // Limits and units are plain auto-properties, so change notifications for them and
                // for UnitsNotEmpty are raised by hand.
                MinimumValue = Datapoint.MinimumValue;
                MaximumValue = Datapoint.MaximumValue;
                Units = Datapoint.Units;
                RaisePropertyChanged(() => MinimumValue);
                RaisePropertyChanged(() => MaximumValue);
                RaisePropertyChanged(() => Units);
                RaisePropertyChanged(() => UnitsNotEmpty);

                // The ticks need the limits just loaded. SetupNumericTicks also preselects a tick
                // into EnteredValue.
                SetupNumericTicks();
                CurrentValue = Datapoint.Value;

                // ??= keeps the first result object if a later 201 message arrives.
                testResult ??= new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            // Live readings for the test datapoint update CurrentValue through
            // Module_DatapointReceived until Cleanup removes the handler.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed!);

            // The service's list is saved before it is replaced, so Cleanup can put it back.
            originalRecordingDatapoints = recordingService.Datapoints;
            recordingService.Datapoints = DatapointsSubscribed;

            ProgressText = Resources.EnterValueAndStart;

            // A Default test id sets IsDefaultProceduralTest. In this class the flag is only ever
            // set to true.
            ProceduralTestId proceduralTestId = (ProceduralTestId)int.Parse(subString[fieldIndex++]);
            if (proceduralTestId == ProceduralTestId.Default)
            {
                IsDefaultProceduralTest = true;
            }

            testIsRecorded = IsTestRecordable(proceduralTestId);

            return ++fieldIndex;
        }

        /// <summary>
        /// Handles an update success message received from the truck.
        /// </summary>
        /// <param name="subString"></param>
        /// <param name="fieldIndex"></param>
        private void HandleUpdateSuccessMessage(string[] subString, ref int fieldIndex)
        {
            // A status field is needed after the current index. Example: fields [206, a, 3]
            // entered with fieldIndex 1 read the status from [2], and fieldIndex ends at 3.
            if (fieldIndex + 1 >= subString.Length)
            {
                return;
            }

            TestAcceptingInput = true;

            // With no bound datapoint there is no live value, so the value that was sent is shown
            // with its units instead.
            if (Datapoint == null && !string.IsNullOrEmpty(EnteredValue))
            {
                CurrentValue = EnteredValue + " " + Units;
            }

            // A message with fewer than three fields counts as status 16, completed.
            int updateStatus = subString.Length < 3 ? 16 : int.Parse(subString[++fieldIndex]);

            switch (updateStatus)
            {
                case 3:
                    ProgressText = Resources.TestInProgress;
                    break;

                case 16:
                    ProgressText = Resources.TestCompleted;
                    // This checks the field currentValue. When it is empty, the result line uses
                    // the entered value and units instead of the live value.
                    if (string.IsNullOrEmpty(currentValue))
                    {
                        testResultsDescription += $"{Resources.TestCompleted} {Resources.CurrentValueColon} {EnteredValue} {Units}{Environment.NewLine}";
                    }
                    else
                    {
                        testResultsDescription += $"{Resources.TestCompleted} {Resources.CurrentValueColon} {CurrentValue}{Environment.NewLine}";
                    }
                    break;

                default:
                    break;
            }

            // Moves past the status field, so ParseMessage continues at the next message.
            fieldIndex++;
        }

        /// <summary>
        /// Handles an update failure message received from the truck.
        /// </summary>
        /// <param name="fieldIndex"></param>
        private void HandleUpdateFailureMessage(ref int fieldIndex)
        {
            // A failure resets the UI as if the run had ended: Start shows again, and input and
            // Quit are re-enabled. No Stop command is sent.
            ProgressText = Resources.TestFailed;
            testResultsDescription += $"{Resources.TestFailed} {Resources.CurrentValueColon} {CurrentValue}{Environment.NewLine}";
            TestAcceptingInput = true;

            StartTestVisible = true;
            StopTestVisible = false;
            QuitTestEnabled = true;

            // Skips one field after the message type; no other fields are read for a failure.
            fieldIndex++;
        }

        /// <summary>
        /// Fills the tick collection with tick values, based on maximum, minimum, and tick values found on ReferenceUrl.
        /// </summary>
        private void SetupNumericTicks()
        {
            if (Datapoint == null)
            {
                return;
            }

            // A parse error in the limits or tick values is caught and ignored, and the tick list
            // is left as far as it got.
            try
            {
                double minimum = double.Parse(Datapoint.MinimumValue);
                double maximum = double.Parse(Datapoint.MaximumValue);

                ticks.Clear();

                // For discrete items, set tick marks at all supported values.
                int numTicks = minimum == 0 && maximum == 100 ? 11 : 10;
                // The default spacing divides the range into numTicks - 1 gaps. Example: 0 to 100
                // gives 11 ticks 10 apart (0.0, 10.0 … 100.0). 0 to 50 gives 10 ticks about 5.56
                // apart (0.0, 5.6, 11.1 … 50.0).
                double increment = (maximum - minimum) / (numTicks - 1);

                bool tickVariable = false;
                Datapoint.UpdateAttributes(DatapointAttributes.ReferenceUrl);
                // ReferenceUrl holds §-separated name=value entries. An entry named with the Tick
                // resource gives the spacing either as one value, or as two values split by ;
                // where the second is used for metric units. The last matching entry wins. Inside
                // the loop, the name ticks means the entry string, not the field.
                string[] collectionOfTicks = Datapoint.ReferenceUrl.Split('§');
                foreach (string ticks in collectionOfTicks)
                {
                    if (string.IsNullOrEmpty(ticks))
                    {
                        continue;
                    }

                    string[] tickData = ticks.Split('=');
                    if (tickData.Length >= 2 && tickData[0] == Properties.Resources.Tick)
                    {
                        string[] tokens = tickData[1].Split(';');
                        if (Module.UnitType == UnitType.Metric && tokens.Length == 2)
                        {
                            // metric only
                            tickVariable = double.TryParse(tokens[1], out increment);
                        }
                        else if (tokens.Length != 0)
                        {
                            // English/Metric
                            tickVariable = double.TryParse(tokens[0], out increment);
                        }
                    }
                }

                // With a spacing from ReferenceUrl, ticks run up from the minimum while they stay
                // within the maximum, and then the maximum is appended. Example: 0 to 25 with
                // spacing 10 gives 0.0, 10.0, 20.0, 25.0.
                if (tickVariable)
                {
                    double i;
                    for (i = minimum; i <= maximum; i += increment)
                    {
                        ticks.Add(string.Format("{0:f1}", i));
                    }

                    if (ticks.Count == 0 || ticks[ticks.Count - 1] != string.Format("{0:f1}", maximum))
                    {
                        // add Max
                        ticks.Add(string.Format("{0:f1}", maximum));
                    }
                }
                else
                {
                    // With the default spacing there are exactly numTicks values, each capped at
                    // the maximum so rounding cannot push the last one past it.
                    double min = minimum;
                    for (int i = 0; i < numTicks; i++)
                    {
                        if (min > maximum)
                        {
                            min = maximum;
                        }

                        ticks.Add(string.Format("{0:f1}", min));
                        min += increment;
                    }
                }

                // Selects an initial tick. With no parsable EnteredValue, this sets it to the
                // first tick, the minimum.
                OnIncrementTick();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Increment to the next tick mark.
        /// </summary>
        private void OnIncrementTick()
        {
            if (ticks.Count == 0)
            {
                return;
            }

            // Picks the first tick strictly above the entered value, or the last tick if none is
            // above it. Example with ticks 0.0 to 100.0 by 10: 35 gives 40.0, 40 gives 50.0, and
            // 120 gives 100.0.
            if (double.TryParse(EnteredValue, out double value))
            {
                for (int i = 0; i < ticks.Count; i++)
                {
                    if (value < double.Parse(ticks[i]))
                    {
                        lastSelectedTick = i;
                        break;
                    }
                    else if (i == ticks.Count - 1)
                    {
                        lastSelectedTick = ticks.Count - 1;
                    }
                }
            }
            else
            {
                // A blank or non-numeric entry snaps to the first tick.
                lastSelectedTick = 0;
            }

            EnteredValue = ticks[lastSelectedTick];

            // While a run is in progress, the new value is sent at once through OnStart, which
            // validates it and resends Start.
            if (StopTestVisible)
            {
                OnStart();
            }
        }

        /// <summary>
        /// Decrement to the previous tick mark.
        /// </summary>
        private void OnDecrementTick()
        {
            if (ticks.Count == 0)
            {
                return;
            }

            // Scanning from index 1, finds the first tick at or above the entered value and picks
            // the tick before it, or picks the last tick if none matches. Example with ticks 0.0
            // to 100.0 by 10: 35 gives 30.0, 40 gives 30.0, 5 gives 0.0, and 120 gives 100.0.
            if (double.TryParse(EnteredValue, out double value))
            {
                for (int i = 1; i < ticks.Count; i++)
                {
                    if (value <= double.Parse(ticks[i]))
                    {
                        lastSelectedTick = i - 1;
                        break;
                    }
                    else if (i == ticks.Count - 1)
                    {
                        lastSelectedTick = ticks.Count - 1;
                    }
                }
            }
            else
            {
                lastSelectedTick = 0;
            }

            EnteredValue = ticks[lastSelectedTick];

            if (StopTestVisible)
            {
                OnStart();
            }
        }

        /// <summary>
        /// Quit this test.
        /// </summary>
        protected override void OnQuit()
        {
            // A recordable test saves its result when its recording stops, so only non-recorded
            // tests are saved here. An empty description saves nothing.
            if (testResult != null && !string.IsNullOrEmpty(testResultsDescription))
            {
                testResult.ResultDescription = testResultsDescription;

                if (!testIsRecorded)
                {
                    ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
                }
            }

            base.OnQuit();
        }

        public override void Cleanup()
        {
            // Undoes the subscription made by the 201 handler, then returns the recording service
            // to its earlier datapoint list.
            Module.DatapointReceived -= Module_DatapointReceived;
            if (testResult != null)
            {
                StopRecording();
            }
            if (originalRecordingDatapoints != null)
            {
                recordingService.Datapoints = originalRecordingDatapoints;
            }

            base.Cleanup();
        }

        private void StartRecording()
        {
            // Starts only if there are datapoints to record and no recording is running, so
            // repeated starts don't restart it.
            if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
            {
                recordingService.StartRecording(StartRecordingReason.Test);
            }
        }

        private void StopRecording()
        {
            // Nothing is saved here unless a recording of a recordable test is running.
            if (recordingService.IsRecording && testIsRecorded)
            {
                recordingService.StopRecording();
                AddTestResultToVehicleHistory();
            }
        }

        private void AddTestResultToVehicleHistory()
        {
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;

                if (recordingService.Datapoints?.Count > 0)
                {
                    // The file name and elapsed time are read from the service right after it
                    // stops. ElapsedTime is taken as milliseconds.
                    testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName()!, TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                }

                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
                // Clearing the text keeps OnQuit from saving the same result again, since OnQuit
                // skips an empty description.
                testResultsDescription = string.Empty;
            }
        }
    }
}
