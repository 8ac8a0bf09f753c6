namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Test command identifier.
    /// </summary>
    public enum TestCommand
    {
        /// <summary>
        /// Values start at 200 and go without gaps up to 218. 219 and 220 are unused, so don't
        /// reuse them without checking both ends.
        /// </summary>
        MessageDraw = 200,
        StartTest = 201,
        EndTest = 202,
        SendMessageError = 203,
        QuitTestButtonClicked = 204,
        EndTestResponse = 205,
        UpdateSuccess = 206,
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
        UpdateFailure = 217,
        SetPicVdsid = 218,
        /// <summary>
        /// Plugin load and unload come after the gap at 221 and 222.
        /// </summary>
        LoadPlugin = 221,
        UnloadPlugin = 222,
    }
}
