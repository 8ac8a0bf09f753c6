/*
 * Gives the numeric identifiers that test messages between the host and its plugins carry: 0 for
 * an accepted reply, 103–108 for screen controls, 200–222 for host commands and 470–490 for
 * Cydanor controls. Most members are aliases that reuse one of those numbers under a name a plugin
 * already uses, so an alias compares equal to its target and converts to the same integer. Because
 * of this, a switch cannot list two aliases of one value as separate cases, and Enum.ToString on a
 * shared value may return any of its names.
 */
namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Test command identifier.
    /// </summary>
    public enum TestCommand
    {
        /// <summary>
        /// The reply that accepts a message: the caution dialog's "0" and the plugin version reply.
        /// </summary>
        OK = 0,

        /// <summary>
        /// The base codes run 200 to 218, then 221 and 222; each alias in the host and button
        /// regions below resolves to one of these.
        /// </summary>
        MessageDraw = 200,
        StartTest = 201,
        EndTest = 202,
        SendMessageError = 203,
        QuitTestButtonClicked = 204,
        EndTestResponse = 205,
        UpdateSuccess = 206,
        /// <summary>
        /// Distinct from StartTest: 201 is the host's start message, while 207 is the reply for the
        /// user's Start button.
        /// </summary>
        StartTestButtonClicked = 207,
        SetLabel = 208,
        SetBackColor = 209,
        ShowExitMessage = 210,
        SaveResult = 211,
        AbortTest = 212,
        ShowCautionDialog = 213,
        ProgrammingComplete = 214,
        StopTest = 215,
        MessageDrawNoUiResponse = 216,
        /// <summary>
        /// 217 is shared with FAIL_NO_PRECONDITIONS and every failure alias below, so a receiver
        /// cannot tell them apart by number.
        /// </summary>
        UpdateFailure = 217,
        SetPicVdsid = 218,
        LoadPlugin = 221,
        UnloadPlugin = 222,

        /// <summary>
        /// The reply to a start-test message whose test attributes could not be read.
        /// </summary>
        FAIL_NO_PRECONDITIONS = UpdateFailure,

        #region Host messages under the names the plugins use
        /// <summary>
        /// Both names yield 200, so a value read back as an integer equals MessageDraw whichever
        /// name the sender used.
        /// </summary>
        MessageBox = MessageDraw,
        RequestUserConfirmation = MessageDraw,
        StartSpecialTest = StartTest,
        StartSpecialTests = StartTest,
        STARTTEST = StartTest,
        StartTestCommand = StartTest,
        StartTestRequested = StartTest,
        VehToHds_StartTest = StartTest,
        TestInit = StartTest,
        StartCommandFromJ2497Tool = StartTest,
        Start = StartTest,
        TestCommandStartProc = StartTest,
        EndEngineTest = EndTest,
        SENDMESSAGEFAILED = SendMessageError,
        TestAppMessageError = SendMessageError,
        HandleErrorMessage = SendMessageError,
        TestUpdate = UpdateSuccess,
        TESTUPDATESUCCESS = UpdateSuccess,
        SuccessfulUpdate = UpdateSuccess,
        SpecialTestUpdateSuccess = UpdateSuccess,
        UpdateSucceeded = UpdateSuccess,
        UpdateTestSuccessful = UpdateSuccess,
        TestCommandSuccessfulUpdate = UpdateSuccess,
        TestControlUpdateSuccess = UpdateSuccess,
        VehToHds_GenericResponse_Success = UpdateSuccess,
        TestComplete = UpdateSuccess,
        Completed = UpdateSuccess,
        /// <summary>
        /// QuitTest carries 206, the UpdateSuccess code, not 204; TestQuit and QUIT below are the
        /// names that carry 204.
        /// </summary>
        QuitTest = UpdateSuccess,
        ContinueActiveCommandSucceeded = UpdateSuccess,
        ResetShiftAndAdaptsMonitorSucceeded = UpdateSuccess,
        ResetHealthMonitorClutchesSucceeded = UpdateSuccess,
        ResetInjectorCodeResponse = UpdateSuccess,
        TestResult = UpdateSuccess,
        SETSTATUS = SetLabel,
        TestIgnOff = SetLabel,
        TestControlProcessID = SetLabel,
        ShowTestMessage = SetLabel,
        ProgressIndicator = SetLabel,
        ExitMessage = ShowExitMessage,
        Aborted = AbortTest,
        ShowTestAbort = AbortTest,
        STOP = StopTest,
        TESTUPDATEFAILED = UpdateFailure,
        FailureUpdate = UpdateFailure,
        SpecialTestUpdateFailure = UpdateFailure,
        UpdateTestFailure = UpdateFailure,
        TestCommandRequestFailed = UpdateFailure,
        TestControlUpdateFailure = UpdateFailure,
        VehToHds_GenericResponse_Failure = UpdateFailure,
        TestFailed = UpdateFailure,
        QuitInputTest = UpdateFailure,
        ContinueActiveCommandFailed = UpdateFailure,
        ResetShiftAndAdaptsMonitorFailed = UpdateFailure,
        ResetHealthMonitorClutchesFailed = UpdateFailure,
        FailedResetInjectorCodeResponse = UpdateFailure,
        SetCutoutFailed = UpdateFailure,
        FailedRoutineStart = UpdateFailure,
        UpdateFailed = UpdateFailure,
        #endregion

        #region Replies for the user's buttons under the names the plugins use
        TestStart = StartTestButtonClicked,
        START = StartTestButtonClicked,
        START_TEST = StartTestButtonClicked,
        TESTING_BEGINNING = StartTestButtonClicked,
        ProceduralTestStart = StartTestButtonClicked,
        ProceduralTestStartCommand = StartTestButtonClicked,
        StartPiTest = StartTestButtonClicked,
        SendStartTest = StartTestButtonClicked,
        STARTSPECIALTEST = StartTestButtonClicked,
        START_TEST_RESPONSE = StartTestButtonClicked,
        SpecialTestStartResponse = StartTestButtonClicked,
        START_SPECIAL_TEST2 = StartTestButtonClicked,
        EnumerateTestStart = StartTestButtonClicked,
        TestControlOverrideStart = StartTestButtonClicked,
        ExecuteTest = StartTestButtonClicked,
        ExecuteSpecialTest = StartTestButtonClicked,
        TestQuit = QuitTestButtonClicked,
        QUIT = QuitTestButtonClicked,
        TESTING_QUIT = QuitTestButtonClicked,
        QuitSpecialTest = QuitTestButtonClicked,
        /// <summary>
        /// TestPause sends the same 215 as StopTest; this enum has no separate pause code.
        /// </summary>
        TestPause = StopTest,
        STOP_TEST = StopTest,
        Stop = StopTest,
        StopTestRequested = StopTest,
        EnumerateTestStop = StopTest,
        TestControlOverrideStop = StopTest,
        TestStopped = StopTest,
        ABORT_TEST = AbortTest,
        sendAbortSpecialTest = AbortTest,
        #endregion

        #region Screen controls, by the numbers the plugins' own message switches give them
        /// <summary>
        /// Screen-control numbers lie below 200, so they never collide with host commands; names
        /// under one number are the same value, as SetStartButtonText and SETQUITTESTTEXT both
        /// equal 105.
        /// </summary>
        ProgressText = 103,
        SetStatusBarMessage = ProgressText,
        StartText = 105,
        SetStartButtonText = StartText,
        SETQUITTESTTEXT = StartText,
        QuitText = 106,
        SetCancelButtonText = QuitText,
        SETQUITTESTBUTTON = QuitText,
        /// <summary>
        /// StartVisible and SETSTARTTESTENABLE also equal 107, so visibility and enablement share
        /// one number.
        /// </summary>
        StartTestEnabled = 107,
        StartVisible = StartTestEnabled,
        SETSTARTTESTENABLE = StartTestEnabled,
        QuitTestEnabled = 108,
        QuitVisible = QuitTestEnabled,
        SETQUITTESTENABLE = QuitTestEnabled,
        #endregion

        #region Names the Caterpillar, Torlalor and Ralvomex screens use for the numbers above
        /// <summary>
        /// The selection of a reply that carries the device's own command number in its data.
        /// </summary>
        Command = OK,
        /// <summary>
        /// All four names equal 207, so sendTestString == ResetInjectorCode is true.
        /// </summary>
        sendTestString = StartTestButtonClicked,
        SetValue = StartTestButtonClicked,
        SetTestCommandResults = StartTestButtonClicked,
        ResetInjectorCode = StartTestButtonClicked,
        RoutineActiveMessage = UpdateSuccess,
        /// <summary>
        /// A separate member from ProgressText that carries the same 103.
        /// </summary>
        setProgressText = ProgressText,
        #endregion

        #region Cydanor screen controls (the numbers of TestCommandCydanor)
        /// <summary>
        /// These numbers have no aliases, so ProgressTextAlternative (470) never equals
        /// ProgressText (103).
        /// </summary>
        ProgressTextAlternative = 470,
        EnableSelection = 477,
        TorqueInformationStatic = 481,
        EnumRemove = 489,
        MinMax = 490,
        #endregion
    }
}
