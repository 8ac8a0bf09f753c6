namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    using CommonServiceLocator;
    using Dorvodor.Hds.Plugin.Base.Properties;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// MVVM pattern View Model for pressure display
    /// </summary>
    internal class GaugeViewModel : PluginViewModelBase
    {
        #region Fields

        private Visibility progressBarVisible;

        private int progressBarMinimum;

        private int progressBarMaximum;

        private int progressBarValue;

        private string testResultsDescription;

        private VehicleHistoryTestResult testResult;

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public GaugeViewModel()
        {
            this.ProgressBarVisible = Visibility.Visible;
            this.ProgressBarMinimum = 0;
            this.ProgressBarMaximum = 100;
            this.ProgressBarValue = 0;
            if (IsInDesignModeStatic)
            {
                this.ProgressText = "Just to show something.";
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the visibility of the progress bar
        /// </summary>
        public Visibility ProgressBarVisible
        {
            get
            {
                return this.progressBarVisible;
            }

            set
            {
                this.Set(ref this.progressBarVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets the minimum of the progress bar
        /// </summary>
        public int ProgressBarMinimum
        {
            get
            {
                return this.progressBarMinimum;
            }

            set
            {
                this.Set(ref this.progressBarMinimum, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum of the progress bar
        /// </summary>
        public int ProgressBarMaximum
        {
            get
            {
                return this.progressBarMaximum;
            }

            set
            {
                this.Set(ref this.progressBarMaximum, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the progress bar
        /// </summary>
        public int ProgressBarValue
        {
            get
            {
                return this.progressBarValue;
            }

            set
            {
                this.Set(ref this.progressBarValue, value);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Parses messages from the Datalink API.
        /// </summary>
        /// <param name="fields">An array of strings that are the fields to parse.</param>
        public override void ParseMessage(string[] fields)
        {
            int index = 0;

            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int command = int.Parse(fields[index++]);

            switch (command)
            {
                case (int)Entities.Command.Prompt:
                    index += 2;
                    this.Datapoint.UpdateAttributes(DatapointAttributes.All);
                    this.Datapoint.UpdateDescriptions();
                    this.ProgressText = this.Datapoint.ValueWithUnit;
                    this.StartTestEnabled = false;

                    if (fields.Length > 6)
                    {
                        this.ProgressBarMaximum = int.Parse(fields[4]);
                        this.ProgressBarMinimum = int.Parse(fields[5]);
                        this.ProgressBarValue = int.Parse(fields[6]);

                        if (this.ProgressBarValue == this.ProgressBarMaximum)
                        {
                            this.TestAcceptingInput = true;
                            this.StartTestEnabled = true;
                            this.testResultsDescription += Resources.TestCompleted + Environment.NewLine;
                        }
                    }

                    break;
                case (int)Entities.Command.StartTest:
                    this.HandleStartTestCommand(ref index, fields);
                    break;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles start test commands from the Datalink API.
        /// </summary>
        /// <param name="index">The index of the current field in the message.</param>
        /// <param name="fields">An array of strings that are the fields to parse.</param>
        private void HandleStartTestCommand(ref int index, string[] fields)
        {
            index++; // Intentionally ignoring the first parameter

            uint datapointId = uint.Parse(fields[index++]);

            this.Datapoint = this.Module.CreateDatapoint(datapointId);
            this.Datapoint.UpdateAttributes(DatapointAttributes.All);
            this.Datapoint.UpdateDescriptions();
            this.ProgressText = this.Datapoint.Value;
            this.StartTestEnabled = Convert.ToBoolean(short.Parse(fields[index++]));
            this.Module.DatapointReceived += this.Module_DatapointReceived;
            this.Module.SubscribeDatapoints(new List<IXvdsDatapoint> { this.Datapoint });
        }

        /// <summary>
        /// Module for listening for new values to the defined datapoint.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The arguments to the event</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (e.Datapoint.Id == this.Datapoint.Id)
            {
                e.Datapoint.UpdateAttributes(DatapointAttributes.All);
                this.ProgressText = e.Datapoint.ValueWithUnit;
            }
        }

        /// <summary>
        /// Handles the plugin starting
        /// </summary>
        protected override void OnStart()
        {
            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }

            base.OnStart();
        }

        /// <summary>
        /// Called when the UI closes the plugin.
        /// </summary>
        public override void Cleanup()
        {
            this.Module.DatapointReceived -= this.Module_DatapointReceived;
            this.Module.UnsubscribeDatapoints(new List<IXvdsDatapoint> { this.Datapoint });

            if (this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }
            
            base.Cleanup();
        }
        #endregion
    }
}
