/*
 * Runs a guided test driven by command messages. ParseMessage and ProcessWorkItem turn each
 * command and its fields into screen state: progress text and range, button labels and enablement,
 * exit message and optional recording datapoints. OnStart creates the test result once, and that
 * result gathers a text log of messages, starts and stops. Cleanup saves the result to vehicle
 * history, with the recording attached when a logging category supplied datapoints, and then gives
 * the recording service back its earlier datapoint list. ParseMessage normally precedes OnStart,
 * and lines are logged only after OnStart has created the result.
 */
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel;

public class ProgressBarViewModel : PluginViewModelBase
{
    private readonly IRecordingService recordingService;
    private int progressBarMinimum;
    private int progressBarMaximum;
    private int progressPercentage;
    private bool progressBarVisible;
    private bool separatorVisible;
    private bool includeRecordingInTestResult;
    /// <summary>
    /// Last DisplayMessage text written to the log, used to skip an identical message sent again.
    /// </summary>
    private string previousLoggingMessage;
    private string testResultDescription;
    private VehicleHistoryTestResult testResult;
    /// <summary>
    /// Recording service datapoints saved before a logging category replaced them; Cleanup restores
    /// them.
    /// </summary>
    private IList<IXvdsDatapoint> originalRecordingDatapoints;

    public string MessageExit { get; set; } = string.Empty;

    public string AdditionalInstruction { get; set; } = string.Empty;

    public ProgressBarViewModel()
    {
        QuitTestEnabled = true;
        StartTestEnabled = true;
        TestAcceptingInput = true;
        SeparatorVisible = true;
        previousLoggingMessage = string.Empty;
        StartText = Base.Properties.Resources.Start;
        QuitText = Base.Properties.Resources.Quit;
        recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
    }

    public int ProgressBarMinimum
    {
        get => progressBarMinimum;
        set => Set(ref progressBarMinimum, value);
    }

    public int ProgressBarMaximum
    {
        get => progressBarMaximum;
        set => Set(ref progressBarMaximum, value);
    }

    public int ProgressPercentage
    {
        get => progressPercentage;
        set => Set(ref progressPercentage, value);
    }

    /// <summary>
    ///     Gets or sets if ProgressBar is visible
    /// </summary>
    public bool ProgressBarVisible
    {
        get => progressBarVisible;
        set => Set("ProgressBarVisible", ref progressBarVisible, value);
    }

    public bool DisplayOnExit { get; set; }

    public bool SeparatorVisible
    {
        get => separatorVisible;
        set => Set("SeparatorVisible", ref separatorVisible, value);
    }

    /// <summary>
    /// Milliseconds OnQuit blocks while the exit message is shown.
    /// </summary>
    public int LifeTimeExit { get; set; }

    public override void ParseMessage(string[] fields)
    {
        var offset = 0;

        //parse the rest of the fields
        while (offset < fields.Length)
        {
            //get a command id
            if (!int.TryParse(fields[offset++], out var cmd))
            {
                //invalid command id, so just take off
                break;
            }
            //Use the command id to determine the data record layout
            switch (cmd)
            {
                case (int)ExtendedTestCommand.DatapointTable:
                    {
                        // Needs at least the name and DID fields; otherwise the command is ignored
                        // and parsing goes on with the next field.
                        if (offset + 1 < fields.Length)
                        {
                            offset++; // skip name
                            var did = uint.Parse(fields[offset++]);
                            Datapoint = Module.CreateDatapoint(did);
                            Datapoint.UpdateDescriptions();
                            var count = int.Parse(fields[offset++]);
                            PopulateAssociatedParameters(count);

                            if (ParameterList.ListPopulated)
                            {
                                SeparatorVisible = false;
                            }

                            // Subscribes whatever PopulateAssociatedParameters left in
                            // DatapointsSubscribed.
                            Module.SubscribeDatapoints(DatapointsSubscribed);

                            int.Parse(fields[offset++]); // skip timeout
                        }
                        break;
                    }
                case (int)ExtendedTestCommand.DisplayOnExit:
                    {
                        // Runs only when three fields remain: flag, message, lifetime. After
                        // reading them the parser moves past three further fields.
                        if (offset + 2 < fields.Length)
                        {
                            DisplayOnExit = int.Parse(fields[offset++]) != 0;
                            MessageExit = fields[offset++];
                            LifeTimeExit = int.Parse(fields[offset++]);
                            offset += 3;
                        }
                        break;
                    }
                case (int)ExtendedTestCommand.AdditionalInstruction:
                    {
                        // Saved here and shown as a dialog on each OnStart.
                        AdditionalInstruction = fields[offset++];
                        break;
                    }
                case (int)ExtendedTestCommand.DialogText:
                    {
                        var additionalResultText = fields[offset++];
                        // Text that arrives before the first OnStart is dropped, because there is
                        // no result yet.
                        if (testResult != null && !string.IsNullOrEmpty(additionalResultText))
                        {
                            testResultDescription += additionalResultText + Environment.NewLine;
                        }
                        break;
                    }
                default:
                    {
                        if (offset < fields.Length)
                        {
                            // Passes the remaining fields to ProcessWorkItem, which reports how
                            // many it consumed. For example, SetProgressBarValues followed by
                            // "100","0","40" consumes 3 and parsing resumes after "40".
                            var data = new string[fields.Length - offset];
                            Array.Copy(fields, offset, data, 0, fields.Length - offset);
                            var fieldsParsed = ProcessWorkItem(cmd, data);
                            offset += fieldsParsed;
                        }
                        break;
                    }
            }
        }
    }

    private int ProcessWorkItem(int cmd, string[] data)
    {
        //using the CMD as the context put the data into the correct varuiables 
        var fieldsParsed = 1;

        if (data.Length < fieldsParsed)
        {
            return fieldsParsed;
        }
        switch ((ExtendedTestCommand)cmd)
        {
            case ExtendedTestCommand.DisplayMessage:
                ProgressText = data[0];
                // stop double-logging messages
                if (testResult != null && !string.IsNullOrEmpty(ProgressText) && !previousLoggingMessage.Equals(ProgressText))
                {
                    testResultDescription += ProgressText + Environment.NewLine;
                    previousLoggingMessage = ProgressText;
                }
                break;
            case ExtendedTestCommand.StartButtonEnabled:
                StartTestEnabled = int.Parse(data[0]) != 0;
                // Enabling a button also turns input back on; disabling it leaves
                // TestAcceptingInput as it was.
                if (StartTestEnabled)
                {
                    TestAcceptingInput = true;
                }
                break;
            case ExtendedTestCommand.QuitButtonEnabled:
                QuitTestEnabled = int.Parse(data[0]) != 0;
                if (QuitTestEnabled)
                {
                    TestAcceptingInput = true;
                }
                break;
            case ExtendedTestCommand.ProgressBarVisible:
                ProgressBarVisible = int.Parse(data[0]) != 0;
                if (ProgressBarVisible)
                {
                    SeparatorVisible = false;
                }
                break;
            case ExtendedTestCommand.SetProgressBarValues:
                // Fields are ordered maximum, minimum, value. With fewer than three fields nothing
                // changes and one field is consumed.
                if (data.Length >= 3)
                {
                    ProgressBarMaximum = int.Parse(data[0]);
                    ProgressBarMinimum = int.Parse(data[1]);
                    // A value outside the new range leaves the percentage unchanged, but maximum
                    // and minimum are already set. For example, 100, 0, 150 sets the range to
                    // 0..100 and keeps the old value.
                    if (int.Parse(data[2]) >= ProgressBarMinimum && int.Parse(data[2]) <= ProgressBarMaximum)
                    {
                        // Written to the backing field because the three notifications below are
                        // raised together after it.
                        progressPercentage = int.Parse(data[2]);
                        RaisePropertyChanged(() => ProgressBarMaximum);
                        RaisePropertyChanged(() => ProgressBarMinimum);
                        RaisePropertyChanged(() => ProgressPercentage);
                    }
                    fieldsParsed = 3;
                }
                break;
            case ExtendedTestCommand.SetStartButtonText:
                StartText = data[0];
                break;
            case ExtendedTestCommand.SetQuitButtonText:
                QuitText = data[0];
                break;
            case ExtendedTestCommand.SetLoggingCategory:
                var loggingCategoryId = int.Parse(data[0]);
                // Zero selects no logging category and recording stays as configured.
                if (loggingCategoryId != 0)
                {
                    var loggingCategory = Module.GetCategoryById(loggingCategoryId);
                    // Takes the category datapoints whose value and units are valid and whose
                    // change was detected.
                    var loggingDatapoints = loggingCategory?.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true);
                    if (loggingDatapoints != null && loggingDatapoints.Count > 0)
                    {
                        // The previous list is kept so Cleanup can restore it after the test
                        // result is stored.
                        if (!includeRecordingInTestResult)
                        {
                            originalRecordingDatapoints = recordingService.Datapoints;
                        }
                        includeRecordingInTestResult = true;
                        recordingService.Datapoints = loggingDatapoints;
                    }
                }
                break;
        }
        return fieldsParsed;
    }

    protected override void OnStart()
    {
        // AdditionalInstruction: display an Alert instruction with a PopUp
        if (AdditionalInstruction.Length > 0)
        {
            Messenger.Default.Send(new DialogMessage(AdditionalInstruction, null));
        }
        // The result is created once, so later presses of the start button append to the same
        // description.
        if (testResult == null)
        {
            testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
        }
        // The current start label selects the log line. Start logs a start and may begin
        // recording, Stop logs a stop, Continue logs nothing, and any other label is logged as
        // that label followed by the started text.
        if (StartText == Resources.Start)
        {
            testResultDescription += Base.Properties.Resources.TestStarted + Environment.NewLine;
            if (includeRecordingInTestResult && !recordingService.IsRecording)
            {
                StartRecording();
            }
        }
        else if (StartText == Resources.Stop)
        {
            testResultDescription += Base.Properties.Resources.TestStopped + Environment.NewLine;
        }
        else if (StartText != Resources.ContinueButton)
        {
            testResultDescription += StartText + " " + Base.Properties.Resources.Started + Environment.NewLine;
        }
        OnHidePreconditions();
        base.OnStart();
    }

    protected override async void OnQuit()
    {
        if (DisplayOnExit)
        {
            MessengerInstance.Send(new NotificationMessage<string>(MessageExit, "Show Busy Message"));
            await Task.Delay(LifeTimeExit);
            MessengerInstance.Send(new NotificationMessage("Hide Busy Message"));
        }
        base.OnQuit();
    }

    public override void Cleanup()
    {
        if (testResult != null)
        {
            if (includeRecordingInTestResult)
            {
                // Recording is stopped before saving, so the file name and elapsed time attached
                // to the result belong to the finished recording.
                if (recordingService.IsRecording)
                {
                    StopRecording();
                }
                AddTestResultToVehicleHistory(includeRecording: true);
                // Restored only after saving, because AddTestResultToVehicleHistory checks the
                // logging datapoints to decide whether to attach the recording.
                recordingService.Datapoints = originalRecordingDatapoints;
            }
            else
            {
                AddTestResultToVehicleHistory(includeRecording: false);
            }
        }
        else if (includeRecordingInTestResult)
        {
            recordingService.Datapoints = originalRecordingDatapoints;
        }
        base.Cleanup();
    }

    private void AddTestResultToVehicleHistory(bool includeRecording)
    {
        if (testResult != null)
        {
            testResult.ResultDescription = testResultDescription;
            if (includeRecording)
            {
                // A recording is attached only while the service still holds datapoints;
                // ElapsedTime is converted from milliseconds.
                if (recordingService.Datapoints?.Count > 0)
                {
                    testResult.Recording = new VehicleHistoryRecording(recordingService.GetRecordingFileName(), TimeSpan.FromMilliseconds(recordingService.ElapsedTime));
                }
            }
            var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
            vehicleHistoryStorage.AddTestResult(testResult);
            // The description is cleared once it has been saved.
            testResultDescription = string.Empty;
        }
    }

    private void StopRecording()
    {
        if (recordingService.IsRecording)
        {
            recordingService.StopRecording();
        }
    }

    private void StartRecording()
    {
        // Does nothing when there are no datapoints to record or a recording is already running.
        if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
        {
            recordingService.StartRecording(StartRecordingReason.Test, null);
        }
    }
}
