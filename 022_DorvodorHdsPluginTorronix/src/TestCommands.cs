/*
 * Message numbers of the Torronix screens: the host's test messages and the codes of its extended
 * (set-label) messages, as the host's TestCommand numbers them.
 */
using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Torronix
{
    public enum TestResultsCommand
    {
        StartSpecialTest = (int)TestCommand.StartTest,
        UpdateSuccess = (int)TestCommand.UpdateSuccess,
        UpdateFailure = (int)TestCommand.UpdateFailure,
    }

    public enum TestMenuCommand
    {
        SendMessageError = (int)TestCommand.SendMessageError,
    }

    public enum UserResponseType
    {
        NoUserResponse = 0,
    }

    public enum OnHighwayCommand
    {
        SetProgressText = (int)TestCommand.ProgressText,
        SetStartButtonText = (int)TestCommand.StartText,
        EnableStartTest = (int)TestCommand.StartTestEnabled,
        EnableQuitTest = (int)TestCommand.QuitTestEnabled,
    }

    public enum ExtendedCommand
    {
        Update = (int)TestCommand.ProgressText,
    }

    public static class ExtendedTestCommand
    {
        public const int SetProgressText = (int)TestCommand.ProgressText;
        public const int SetCurrentTestStep = 104;
        public const int SetStartButtonLabel = (int)TestCommand.StartText;
        public const int EnableTestStartButton = (int)TestCommand.StartTestEnabled;
        public const int EnableTestQuitButton = (int)TestCommand.QuitTestEnabled;
        public const int TestCommandEngageRetDisengage = (int)TestCommand.ExecuteTest;
    }

    /// <summary>
    /// Result codes of the DPF regeneration service test's failure message.
    /// </summary>
    public enum TestResult
    {
        TimeOut = 1,
        IntervalNotCompleted = 2,
    }
}
