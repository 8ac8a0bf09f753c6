namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    using System;
    using System.Linq;
    using System.Windows;
    using CommonServiceLocator;
    using GalaSoft.MvvmLight;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;

    /// <summary>
    /// Represents a view model for a plugin that performs a calibration action.
    /// </summary>
    public class ActionCalibrationViewModel : PluginViewModelBase
    {
        private string calibrationName;
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Initializes a new instance of the ActionCalibrationViewModel class.
        /// </summary>
        public ActionCalibrationViewModel()
        {
            this.StartText = Properties.Resources.Yes;
            this.QuitText = Properties.Resources.No;

            if (this.IsInDesignMode == true)
            {
                this.ProgressText = "Just to show something";
            }
        }

        /// <summary>
        /// Gets or sets the name of the calibration.
        /// </summary>
        public string CalibrationName
        {
            get
            {
                return this.calibrationName;
            }

            set
            {
                this.Set(ref this.calibrationName, value, false, "CalibrationName");
            }
        }

        /// <summary>
        /// Processes a parsed datapoint message to update the datapoints that
        /// are displayed in the view.
        /// </summary>
        /// <param name="fields">
        /// The message payload that contains the datapoint(s).
        /// </param>
        public override void ParseMessage(string[] fields)
        {
            // Input is re-enabled on every message, including empty ones, before any validation.
            this.TestAcceptingInput = true;

            // An empty payload or empty first field is ignored entirely.
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            var position = 0;
            while (position < fields.Length)
            {
                int command;
                // A non-numeric command token skips itself and the following field, treating it as
                // a command/value pair.
                if (int.TryParse(fields[position++], out command) == false)
                {
                    position++;
                    continue;
                }

                switch (command)
                {
                    case TestCommandConst.START_TEST:
                        // The handler sees the fields from this command onwards; its returned index is
                        // offset back into the full payload, so parsing resumes after the fields it consumed.
                        position = position - 1 + this.HandleStartTestMessage(fields.Skip(position - 1).ToArray());
                        break;

                    case TestCommandConst.TEST_COMPLETED:
                        // The completed and failed commands carry one argument that is skipped
                        // unread.
                        position += 1;
                        // This dereferences testResult, which is only created in OnStart, so these
                        // commands must not arrive before the test is started.
                        this.testResult.ResultDescription += Base.Properties.Resources.TestCompleted + Environment.NewLine;
                        break;

                    case TestCommandConst.TEST_FAILED:
                        position += 1;
                        this.testResult.ResultDescription += Base.Properties.Resources.TestFailed + Environment.NewLine;
                        break;

                    case TestCommandConst.BUTTON_TEXT:
                        this.StartText = fields[position++];
                        break;

                    case TestCommandConst.BUTTON_ENABLE:
                        // Any non-zero value enables the button; a non-numeric value throws.
                        this.StartTestEnabled = int.Parse(fields[position++]) != 0;
                        break;

                    case TestCommandConst.QUIT_TEXT:
                        this.QuitText = fields[position++];
                        break;

                    case TestCommandConst.QUIT_ENABLE:
                        this.QuitTestEnabled = int.Parse(fields[position++]) != 0;
                        break;

                    case TestCommandConst.PROGRESS_MSG:
                    // Progress and word messages share one display text; the later one wins.
                    case TestCommandConst.WORD_MSG:
                        this.ProgressText = fields[position++];
                        break;
                }
            }
        }

        /// <summary>
        /// Creates the test result when the test is started.
        /// </summary>
        protected override void OnStart()
        {
            // The result is created once per view model, so a restart appends to the same result
            // rather than replacing it.
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }

            base.OnStart();
        }

        /// <summary>
        /// Stores the test result when the test is quit.
        /// </summary>
        protected override void OnQuit()
        {
            // Nothing is stored if the test was never started.
            if (this.testResult != null)
            {
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }

            base.OnQuit();
        }

        private int HandleStartTestMessage(string[] fields)
        {
            // The datapoint id is read from fields[2]; index starts at 1 and is pre-incremented.
            // The value returned is 3, whatever position the command was found at.
            var index = 1;
            this.Datapoint = Module.CreateDatapoint(uint.Parse(fields[++index]));
            this.Datapoint.UpdateDescriptions();
            this.CalibrationName = this.Datapoint.LongDescription;
            ++index;
            return index;
        }
    }
}
