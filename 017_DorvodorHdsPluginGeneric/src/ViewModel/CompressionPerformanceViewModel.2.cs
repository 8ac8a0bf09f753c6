using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.ObjectModel;
using System.Timers;
using System.Linq;
using BaseResources = Dorvodor.Hds.Plugin.Base.Properties.Resources;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Screen for the compression and performance test: per-cylinder results, an optional
    /// countdown, start/stop, and a test result written to vehicle history on quit.
    /// </summary>
    public class CompressionPerformanceViewModel : PluginViewModelBase
    {
        #region Private Members

        private bool showPerformanceResults;
        private bool showCompressionResults;
        private bool showTimer;
        private bool stopButtonClicked;

        private int timerTotalSecond;
        private int timerRemainingSecond;

        private string compressionTestResultHeader;
        private string performanceTestResultHeader;
        private string timeRemaining;

        private string testResultsDescription;
        private Timer timer = null;
        VehicleHistoryTestResult testResult = null;

        #endregion Private Members

        public CompressionPerformanceViewModel()
        {
            PerformanceTestResults = new ObservableCollection<string>();
            CompressionTestResults = new ObservableCollection<string>();
            CylinderNumbers = new ObservableCollection<string>();
            CompressionTestResultHeader = Resources.CompressionTestResults;
            PerformanceTestResultHeader = Resources.PerformanceTestResults;
            if (IsInDesignModeStatic)
            {
                ProgressText = BaseResources.PressStartToBegin;
                ShowCompressionResults = true;
                ShowPerformanceResults = true;
                PerformanceTestResults = new ObservableCollection<string>(new string[] { "0%", "0%", "0%", "0%", "0%", "0%" });
                CompressionTestResults = new ObservableCollection<string>(new string[] { "10%", "10%", "10%", "10%", "10%", "10%" });
                CylinderNumbers = new ObservableCollection<string>(new string[] { "01", "02", "03", "04", "05", "06" });
            }
        }

        public string TimeRemaining
        {
            get { return timeRemaining; }
            set { Set(ref timeRemaining, value); }
        }

        public string CompressionTestResultHeader
        {
            get { return compressionTestResultHeader; }
            set { Set(ref compressionTestResultHeader, value); }
        }

        public string PerformanceTestResultHeader
        {
            get { return performanceTestResultHeader; }
            set { Set(ref performanceTestResultHeader, value); }
        }

        public bool ShowPerformanceResults
        {
            get { return showPerformanceResults; }
            set { Set(ref showPerformanceResults, value); }
        }

        public ObservableCollection<string> PerformanceTestResults { get; set; }

        public bool ShowCompressionResults
        {
            get { return showCompressionResults; }
            set { Set(ref showCompressionResults, value); }
        }

        public ObservableCollection<string> CylinderNumbers { get; set; }

        public ObservableCollection<string> CompressionTestResults { get; set; }

        protected override void OnStart()
        {
            // The same button is Start or Stop depending on StartText; Stop only marks the
            // request, and HandleSaveResult reports it back to the module.
            if (StartText.Equals(BaseResources.Start))
            {
                stopButtonClicked = false;
                ShowCompressionResults = false;
                CompressionTestResults.Clear();
                PerformanceTestResults.Clear();
                CylinderNumbers.Clear();
                base.OnStart();
                OnHidePreconditions();
                TimeRemaining = string.Empty;
                // One history record is kept for the whole session; repeated runs append to its
                // description rather than making new records.
                if (testResult == null)
                {
                    testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
                }

                testResultsDescription += BaseResources.TestStarted + Environment.NewLine;
            }
            else
            {
                TestAcceptingInput = false;
                stopButtonClicked = true;
                testResultsDescription += BaseResources.TestStopped + Environment.NewLine;
            }
        }

        protected override void OnQuit()
        {
            // The timer exists only after a wait label, so the flag guards its cleanup.
            if (showTimer)
            {
                timer?.Stop();
                timer?.Dispose();
                timer = null;
            }

            // Nothing is logged when the test never started.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }

        public override void ParseMessage(string[] fields)
        {
            int i = 0;

            // One message can carry several commands in a row; each handler advances the index
            // past its own fields.
            while (i < fields.Length)
            {
                int command;
                // A non-numeric field is skipped and parsing moves on to the next one.
                if (int.TryParse(fields[i++], out command))
                {
                    switch (command)
                    {
                        case (int)TestCommand.StartTest:
                            // Reads the datapoint id from fixed position 2 and doesn't move the
                            // index, so the fields after it are parsed as further commands.
                            HandleStartTest(fields);
                            break;

                        case (int)TestCommand.UpdateSuccess:
                            HandleUpdateSuccess(fields, ref i);
                            break;

                        case (int)TestCommand.SaveResult:
                            HandleSaveResult(fields, ref i);
                            break;

                        case (int)TestCommand.UpdateFailure:
                            HandleUpdateFailure(fields, ref i);
                            break;

                        case (int)TestCommand.SetLabelExtendedCommand:
                            HandleSetLableExtendedCommand(fields, ref i);
                            break;

                        case (int)TestCommand.SetLabel:
                            HandleSetLabel(fields, ref i);
                            break;
                    }
                }
            }
        }

        private void HandleStartTest(string[] substring)
        {
            StartText = BaseResources.Start;
            ProgressText = BaseResources.PressStartToBegin;
            if (substring.Length >= 3)
            {
                Datapoint = Module.CreateDatapoint(uint.Parse(substring[2]));
                Datapoint.UpdateDescriptions();
            }
        }

        private void HandleUpdateSuccess(string[] substring, ref int index)
        {
            TestAcceptingInput = true;
            StartTestEnabled = false;
            RetrieveResult(substring, ref index);

            testResultsDescription += BaseResources.TestCompleted + Environment.NewLine;
        }

        private void HandleSaveResult(string[] substring, ref int index)
        {
            RetrieveResult(substring, ref index);

            if (stopButtonClicked)
            {
                // Telling the module to restore state only when the user pressed Stop; otherwise
                // an empty reply just acknowledges.
                Module.SendMessageResponse((short)0, string.Format("{0:d}", (short)TestCommand.RestoreState));
            }
            else
            {
                Module.SendMessageResponse((short)0, string.Empty);
            }
        }

        private void HandleUpdateFailure(string[] substring, ref int index)
        {
            if (showTimer)
            {
                timer?.Stop();
            }

            string progress = BaseResources.TestFailed;
            // The failure text is used only when another field follows it; otherwise the generic
            // failure text is shown.
            if (index < substring.Length - 1)
            {
                progress = substring[index++];
            }

            ProgressText = progress;
            StartTestEnabled = false;
            StartText = BaseResources.Start;
            TestAcceptingInput = true;

            testResultsDescription += ProgressText + Environment.NewLine;
        }

        private void RetrieveResult(string[] substring, ref int index)
        {
            CompressionTestResults.Clear();
            CylinderNumbers.Clear();

            int cylinderNumber = 1;
            // Semicolon-separated values, one per cylinder; "10;12;11" gives cylinders 1, 2, 3.
            string[] BarResultsString = substring[index++].Split(';');

            foreach (var BarResultString in BarResultsString)
            {
                CompressionTestResults.Add(BarResultString);
                CylinderNumbers.Add((cylinderNumber++).ToString());
            }

            // A single value, which includes an empty field, isn't treated as per-cylinder
            // results, and the performance field is then left unread.
            if (CompressionTestResults.Count > 1)
            {
                ShowCompressionResults = true;
                if (index < substring.Length && !string.IsNullOrEmpty(substring[index]))
                {
                    var performanceResults = substring[index++].Split(';');

                    // Performance results are replaced only when at least two values arrive;
                    // otherwise the previous ones stay.
                    if (performanceResults.Length > 1)
                    {
                        PerformanceTestResults.Clear();
                        foreach (var PerformanceResult in performanceResults)
                        {
                            PerformanceTestResults.Add(PerformanceResult);
                        }
                        ShowPerformanceResults = true;
                    }
                }
            }
        }

        private void HandleSetLableExtendedCommand(string[] substring, ref int index)
        {
            var runtimelables = substring[index++].Split(';').ToList();

            // Headers change only when exactly two labels arrive: compression first, then
            // performance.
            if (runtimelables.Count == 2)
            {
                CompressionTestResultHeader = runtimelables[0];
                PerformanceTestResultHeader = runtimelables[1];
            }

            Module.SendMessageResponse((short)0, string.Empty);
        }

        private void HandleSetLabel(string[] subString, ref int index)
        {
            ProgressText = subString[index++];
            var direction = int.Parse(subString[index++]);
            switch (direction)
            {
                case (int)FaultDirection.ErrorDown:
                    Module.SendMessageResponse((short)0, string.Empty);
                    break;

                case (int)FaultDirection.ErrorWait:
                    {
                        // The wait label carries a third field, the countdown length in seconds.
                        timerTotalSecond = int.Parse(subString[index++]);
                        timerRemainingSecond = timerTotalSecond;
                        TimeRemaining = GetTimerInformation();
                        showTimer = true;
                        // System.Timers.Timer ticks on a thread-pool thread, so OnTick updates
                        // TimeRemaining off the UI thread.
                        timer = new Timer
                        {
                            Interval = 1000,
                            AutoReset = true
                        };
                        // A new timer is created on every wait label without stopping an earlier
                        // one, so both would tick the shared counter.
                        timer.Elapsed += OnTick;
                        timer.Start();
                        TestAcceptingInput = true;
                        StartText = BaseResources.Stop;
                        StartTestEnabled = true;
                        QuitTestEnabled = false;
                        Module.SendMessageResponse((short)0, string.Empty);
                    }
                    break;
                case (int)FaultDirection.ErrorUp:
                    {
                        if (showTimer)
                        {
                            timer?.Stop();
                        }

                        TestAcceptingInput = true;
                        StartText = BaseResources.Start;
                        StartTestEnabled = true;
                        QuitTestEnabled = true;
                        testResultsDescription += ProgressText + Environment.NewLine;
                    }
                    break;
            }
        }

        private string GetTimerInformation()
        {
            // At zero or below the singular unit is shown with 0, so the text never goes negative
            // while ticking continues.
            return timerRemainingSecond > 0 ? string.Format("{0}: {1} {2}", BaseResources.TimeRemaining, timerRemainingSecond, Resources.Seconds) : BaseResources.TimeRemaining + ": 0 " + Resources.Second;
        }

        private void OnTick(object sender, EventArgs e)
        {
            timerRemainingSecond--;
            TimeRemaining = GetTimerInformation();
        }
    }
}
