namespace Dorvodor.Hds.Plugin.Base.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of Resources.resx, shared by the plugins.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Dorvodor.Hds.Plugin.Base.Properties.Resources", typeof(Resources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string Abort => ResourceManager.GetString("Abort", Culture);
        public static string Active => ResourceManager.GetString("Active", Culture);
        public static string AftDosingSystemTestActive => ResourceManager.GetString("AftDosingSystemTestActive", Culture);
        public static string AftInjectorLeakTestActive => ResourceManager.GetString("AftInjectorLeakTestActive", Culture);
        public static string AftShutoffValveTestActive => ResourceManager.GetString("AftShutoffValveTestActive", Culture);
        public static string Applied => ResourceManager.GetString("Applied", Culture);
        public static string BelviriaDPFRegenConfirmation => ResourceManager.GetString("BelviriaDPFRegenConfirmation", Culture);
        public static string CalibrationFailed => ResourceManager.GetString("CalibrationFailed", Culture);
        public static string CalibrationSuccessful => ResourceManager.GetString("CalibrationSuccessful", Culture);
        public static string Cancel => ResourceManager.GetString("Cancel", Culture);
        public static string ChryslerResetDutyCycleMapsCompleteMsg => ResourceManager.GetString("ChryslerResetDutyCycleMapsCompleteMsg", Culture);
        public static string ClickDesiredInjectorCylinderToCutout => ResourceManager.GetString("ClickDesiredInjectorCylinderToCutout", Culture);
        public static string ClickItemAndStart => ResourceManager.GetString("ClickItemAndStart", Culture);
        public static string ClickStartToRunAutomatic => ResourceManager.GetString("ClickStartToRunAutomatic", Culture);
        public static string ClosedUpperCase => ResourceManager.GetString("ClosedUpperCase", Culture);
        public static string Completed => ResourceManager.GetString("Completed", Culture);
        public static string ConditionNotMet => ResourceManager.GetString("ConditionNotMet", Culture);
        public static string ConditionsNotCorrect => ResourceManager.GetString("ConditionsNotCorrect", Culture);
        public static string ContinueButton => ResourceManager.GetString("ContinueButton", Culture);
        public static string CurrentValueColon => ResourceManager.GetString("CurrentValueColon", Culture);
        public static string Cylinder => ResourceManager.GetString("Cylinder", Culture);
        public static string CylinderDeactivationSystem => ResourceManager.GetString("CylinderDeactivationSystem", Culture);
        public static string CynonoGearCommandedTestError => ResourceManager.GetString("CynonoGearCommandedTestError", Culture);
        public static string DEFLeakMaxLimitReached => ResourceManager.GetString("DEFLeakMaxLimitReached", Culture);
        public static string Deactivation => ResourceManager.GetString("Deactivation", Culture);
        public static string DelayTimeInProgress => ResourceManager.GetString("DelayTimeInProgress", Culture);
        public static string DeviceControlLimitsExceeded => ResourceManager.GetString("DeviceControlLimitsExceeded", Culture);
        public static string DeviceTypeError => ResourceManager.GetString("DeviceTypeError", Culture);
        public static string Disable => ResourceManager.GetString("Disable", Culture);
        public static string Disabled => ResourceManager.GetString("Disabled", Culture);
        public static string DodgeAppText => ResourceManager.GetString("DodgeAppText", Culture);
        public static string ElapsedTime => ResourceManager.GetString("ElapsedTime", Culture);
        public static string Enable => ResourceManager.GetString("Enable", Culture);
        public static string Enabled => ResourceManager.GetString("Enabled", Culture);
        public static string Engaged => ResourceManager.GetString("Engaged", Culture);
        public static string EnterValueAndStart => ResourceManager.GetString("EnterValueAndStart", Culture);
        public static string EnteredValueNotNumber => ResourceManager.GetString("EnteredValueNotNumber", Culture);
        public static string EnteredValueOutOfRange => ResourceManager.GetString("EnteredValueOutOfRange", Culture);
        public static string EnteredValueWithColon => ResourceManager.GetString("EnteredValueWithColon", Culture);
        public static string ExceededNumberOfAttempts => ResourceManager.GetString("ExceededNumberOfAttempts", Culture);
        public static string Failed => ResourceManager.GetString("Failed", Culture);
        public static string FailedLowerCase => ResourceManager.GetString("FailedLowerCase", Culture);
        public static string False => ResourceManager.GetString("False", Culture);
        public static string FanOverrideTestFailed => ResourceManager.GetString("FanOverrideTestFailed", Culture);
        public static string FordText => ResourceManager.GetString("FordText", Culture);
        public static string Fuid_qualityWaitForIncreasedEngineSpeed => ResourceManager.GetString("Fuid_qualityWaitForIncreasedEngineSpeed", Culture);
        public static string FullPedal => ResourceManager.GetString("FullPedal", Culture);
        public static string Idling => ResourceManager.GetString("Idling", Culture);
        public static string InProgress => ResourceManager.GetString("InProgress", Culture);
        public static string Inactive => ResourceManager.GetString("Inactive", Culture);
        public static string InactiveLowerCase => ResourceManager.GetString("InactiveLowerCase", Culture);
        public static string IncorrectFormat => ResourceManager.GetString("IncorrectFormat", Culture);
        public static string IncorrectMessageLength => ResourceManager.GetString("IncorrectMessageLength", Culture);
        public static string Initialising => ResourceManager.GetString("Initialising", Culture);
        public static string Injector => ResourceManager.GetString("Injector", Culture);
        public static string InputOutOfRange => ResourceManager.GetString("InputOutOfRange", Culture);
        public static string InvalidKey => ResourceManager.GetString("InvalidKey", Culture);
        public static string Neutral => ResourceManager.GetString("Neutral", Culture);
        public static string NotActive => ResourceManager.GetString("NotActive", Culture);
        public static string Off => ResourceManager.GetString("Off", Culture);
        public static string On => ResourceManager.GetString("On", Culture);
        public static string OptionNotSupported => ResourceManager.GetString("OptionNotSupported", Culture);
        public static string OutOfRange => ResourceManager.GetString("OutOfRange", Culture);
        public static string ParameterDetails => ResourceManager.GetString("ParameterDetails", Culture);
        public static string ParkBrakeApplied => ResourceManager.GetString("ParkBrakeApplied", Culture);
        public static string ParkBrakeNotApplied => ResourceManager.GetString("ParkBrakeNotApplied", Culture);
        public static string ParkNeutral => ResourceManager.GetString("ParkNeutral", Culture);
        public static string PassLowerCase => ResourceManager.GetString("PassLowerCase", Culture);
        public static string PleaseEnterValue => ResourceManager.GetString("PleaseEnterValue", Culture);
        public static string PressStartToBegin => ResourceManager.GetString("PressStartToBegin", Culture);
        public static string ProgrammingFailure => ResourceManager.GetString("ProgrammingFailure", Culture);
        public static string Quit => ResourceManager.GetString("Quit", Culture);
        public static string ReadyForDownload => ResourceManager.GetString("ReadyForDownload", Culture);
        public static string RegenPressButton => ResourceManager.GetString("RegenPressButton", Culture);
        public static string RegenStoppedWarning => ResourceManager.GetString("RegenStoppedWarning", Culture);
        public static string RegenerationStatus => ResourceManager.GetString("RegenerationStatus", Culture);
        public static string Released => ResourceManager.GetString("Released", Culture);
        public static string RequestOutOfRange => ResourceManager.GetString("RequestOutOfRange", Culture);
        public static string RequestSequenceError => ResourceManager.GetString("RequestSequenceError", Culture);
        public static string RequiredTimeDelayNotExpired => ResourceManager.GetString("RequiredTimeDelayNotExpired", Culture);
        public static string ResetKamWarn => ResourceManager.GetString("ResetKamWarn", Culture);
        public static string ResetLearnedValues => ResourceManager.GetString("ResetLearnedValues", Culture);
        public static string ResponsePending => ResourceManager.GetString("ResponsePending", Culture);
        public static string RoutineFailedStart => ResourceManager.GetString("RoutineFailedStart", Culture);
        public static string RoutineFailedStop => ResourceManager.GetString("RoutineFailedStop", Culture);
        public static string RoutineNotComplete => ResourceManager.GetString("RoutineNotComplete", Culture);
        public static string RoutineStarting => ResourceManager.GetString("RoutineStarting", Culture);
        public static string RoutineStopping => ResourceManager.GetString("RoutineStopping", Culture);
        public static string RunningStandardTest => ResourceManager.GetString("RunningStandardTest", Culture);
        public static string SchedulerFull => ResourceManager.GetString("SchedulerFull", Culture);
        public static string SecurityAccessDenied => ResourceManager.GetString("SecurityAccessDenied", Culture);
        public static string ServiceNotSupported => ResourceManager.GetString("ServiceNotSupported", Culture);
        public static string Setting => ResourceManager.GetString("Setting", Culture);
        public static string Start => ResourceManager.GetString("Start", Culture);
        public static string StartTestDefaultStatus => ResourceManager.GetString("StartTestDefaultStatus", Culture);
        public static string Started => ResourceManager.GetString("Started", Culture);
        public static string Stationary => ResourceManager.GetString("Stationary", Culture);
        public static string Status => ResourceManager.GetString("Status", Culture);
        public static string StatusLowerCase => ResourceManager.GetString("StatusLowerCase", Culture);
        public static string Stop => ResourceManager.GetString("Stop", Culture);
        public static string SubFunctionNotSupportedInSession => ResourceManager.GetString("SubFunctionNotSupportedInSession", Culture);
        public static string SubFunctionNotSupportedInvalidFormat => ResourceManager.GetString("SubFunctionNotSupportedInvalidFormat", Culture);
        public static string Successful => ResourceManager.GetString("Successful", Culture);
        public static string TestAborted => ResourceManager.GetString("TestAborted", Culture);
        public static string TestCompleted => ResourceManager.GetString("TestCompleted", Culture);
        public static string TestConnectionInterruption => ResourceManager.GetString("TestConnectionInterruption", Culture);
        public static string TestFailed => ResourceManager.GetString("TestFailed", Culture);
        public static string TestFailedToAbort => ResourceManager.GetString("TestFailedToAbort", Culture);
        public static string TestFailedWithColon => ResourceManager.GetString("TestFailedWithColon", Culture);
        public static string TestInProgress => ResourceManager.GetString("TestInProgress", Culture);
        public static string TestIncorrectConditions => ResourceManager.GetString("TestIncorrectConditions", Culture);
        public static string TestNoResponseFromECU => ResourceManager.GetString("TestNoResponseFromECU", Culture);
        public static string TestNotStarted => ResourceManager.GetString("TestNotStarted", Culture);
        public static string TestNotSupported => ResourceManager.GetString("TestNotSupported", Culture);
        public static string TestResult => ResourceManager.GetString("TestResult", Culture);
        public static string TestStarted => ResourceManager.GetString("TestStarted", Culture);
        public static string TestStatus => ResourceManager.GetString("TestStatus", Culture);
        public static string TestStatusDoserPriming => ResourceManager.GetString("TestStatusDoserPriming", Culture);
        public static string TestStatusFuelSystemPriming => ResourceManager.GetString("TestStatusFuelSystemPriming", Culture);
        public static string TestStopped => ResourceManager.GetString("TestStopped", Culture);
        public static string TestTimedOut => ResourceManager.GetString("TestTimedOut", Culture);
        public static string TestUnKnownResult => ResourceManager.GetString("TestUnKnownResult", Culture);
        public static string TestUnknownErrorMessage => ResourceManager.GetString("TestUnknownErrorMessage", Culture);
        public static string TestWaitForIncreasedEngineSpeed => ResourceManager.GetString("TestWaitForIncreasedEngineSpeed", Culture);
        public static string TimeElapsed => ResourceManager.GetString("TimeElapsed", Culture);
        public static string TimeRemaining => ResourceManager.GetString("TimeRemaining", Culture);
        public static string TimerExpired => ResourceManager.GetString("TimerExpired", Culture);
        public static string Torronix => ResourceManager.GetString("Torronix", Culture);
        public static string TransmissionAdapts => ResourceManager.GetString("TransmissionAdapts", Culture);
        public static string TransmissionInNeutralPosition => ResourceManager.GetString("TransmissionInNeutralPosition", Culture);
        public static string UnknownTestResult => ResourceManager.GetString("UnknownTestResult", Culture);
        public static string Update => ResourceManager.GetString("Update", Culture);
        public static string UpdatingParameterValue => ResourceManager.GetString("UpdatingParameterValue", Culture);
        public static string VoltageOutOfRange => ResourceManager.GetString("VoltageOutOfRange", Culture);
        public static string WaitingForResults => ResourceManager.GetString("WaitingForResults", Culture);
        public static string WaitingForTestToStart => ResourceManager.GetString("WaitingForTestToStart", Culture);
        public static string Warning => ResourceManager.GetString("Warning", Culture);
        public static string Zero_Zero_Seconds => ResourceManager.GetString("Zero_Zero_Seconds", Culture);
    }
}
