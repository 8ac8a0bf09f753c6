namespace Dorvodor.Hds.Plugin.Generic
{
    /// <summary>
    /// Commands of the data-logging progress-bar and wheel-sequence messages. The screen-control
    /// numbers are those the other views' message switches give (103 progress text, 105/106 button
    /// texts, 107/108 button enables, 109 progress visible, 110 progress data); 111, 112 and 117
    /// stand nowhere in the code and follow them.
    /// </summary>
    public enum ExtendedTestCommand
    {
        DisplayMessage = 103,
        SetStartButtonText = 105,
        SetQuitButtonText = 106,
        StartButtonEnabled = 107,
        QuitButtonEnabled = 108,
        ProgressBarVisible = 109,
        SetProgressBarValues = 110,
        SetLoggingCategory = 111,
        DialogText = 112,
        SetLabelExtended = 117,
        AdditionalInstruction = 190,
        DatapointTable = 201,
        DisplayOnExit = 210
    }
}
