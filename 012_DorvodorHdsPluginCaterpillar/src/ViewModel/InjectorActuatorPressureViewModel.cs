namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    using CommonServiceLocator;
    using Entities;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Common.Models;
    using Dorvodor.Hds.Common.Services;
    using Dorvodor.Hds.Plugin.Caterpillar.Properties;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    /// <summary>
    /// MVVM pattern View Model for injector actuator pressure display
    /// </summary>
    public class InjectorActuatorPressureViewModel : PluginViewModelBase
    {
        #region Constants

        /// <summary>
        /// An fixed number that we use to determine how many datapoints to display in the UI
        /// </summary>
        private const int NumberDisplayedDatapoints = 4;

        #endregion

        #region Fields

        /// <summary>
        /// Determines whether the button to increment the pressure is enabled
        /// </summary>
        private bool stepUpEnabled;

        /// <summary>
        /// Determines whether the button to decrement the pressure is enabled
        /// </summary>
        private bool stepDownEnabled;

        private string testResultsDescription;

        private VehicleHistoryTestResult testResult;

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public InjectorActuatorPressureViewModel()
        {
            this.StepUpEnabled = false;
            this.StepDownEnabled = false;

            // Generate test data for display in Blend or Visual Studio
            if (IsInDesignModeStatic)
            {
                this.ProgressText = "Just to show something";
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether was enabled or not.
        /// </summary>
        public bool StepUpEnabled
        {
            get
            {
                return this.stepUpEnabled;
            }

            set
            {
                this.Set(ref this.stepUpEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether was enabled or not.
        /// </summary>
        public bool StepDownEnabled
        {
            get
            {
                return this.stepDownEnabled;
            }

            set
            {
                this.Set(ref this.stepDownEnabled, value);
            }
        }

        public ICommand StepUpCommand
        {
            get
            {
                return new RelayCommand(this.OnStepUp);
            }
        }

        public ICommand StepDownCommand
        {
            get
            {
                return new RelayCommand(this.OnStepDown);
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
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int index = 0;
            int command = int.Parse(fields[index++]);

            switch (command)
            {
                case (int)Entities.Command.Key:
                    UpdateStepButtons(index < fields.Length && int.TryParse(fields[index], out int step) ? (Step)step : Step.StepDown);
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

            uint datapointId = Convert.ToUInt32(fields[index++]);

            this.Datapoint = this.Module.CreateDatapoint(datapointId);
            this.Datapoint.UpdateDescriptions();
            this.Datapoint.UpdateAttributes(DatapointAttributes.All);

            List<IXvdsDatapoint> datapoints = new List<IXvdsDatapoint>();

            for (int i = 0; i < NumberDisplayedDatapoints; i++)
            {
                datapointId = uint.Parse(fields[index++]);
                IXvdsDatapoint datapoint = this.Module.CreateDatapoint(datapointId);
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.All);
                datapoints.Add(datapoint);
            }

            this.DatapointsSubscribed.AddRange(datapoints);
            this.PopulateAssociatedParameters(0);
            datapoints.ForEach(p => this.ParameterList.Datapoints.Add(new DatapointModel(p)));
            ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(this.Module, this.DatapointsSubscribed);

            index++; // Intentionally ignoring this parameter

            // The remaining fields must be present but are not used by this test
            for (int i = 0; i < 5; i++)
            {
                _ = fields[index++];
            }
        }

        /// <summary>
        /// Updates the buttons on the UI based on the user selection
        /// </summary>
        /// <param name="step">The step of events like a user pressing a key.</param>
        private void UpdateStepButtons(Step step)
        {
            switch (step)
            {
                case Step.StepDownDisabled:
                    this.StepUpEnabled = false;
                    this.StepDownEnabled = true;
                    break;
                case Step.StepUpDisabled:
                    this.StepUpEnabled = true;
                    this.StepDownEnabled = false;
                    break;
                case default(Step):
                    break;
                default:
                    this.StepUpEnabled = true;
                    this.StepDownEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Performs an action on Step Up
        /// </summary>
        private void OnStepUp()
        {
            this.StepDownEnabled = false;
            this.StepUpEnabled = false;

            testResultsDescription += Resources.IncreasingValue;

            string result = string.Format("{0}§{1}§", (int)Command.Advance, System.Convert.ToInt32(Step.StepUp));
            this.Module.SendMessageResponse((short)Command.AcceptResult, result);
        }

        /// <summary>
        /// Performs an action on Step Down
        /// </summary>
        private void OnStepDown()
        {
            this.StepDownEnabled = false;
            this.StepUpEnabled = false;

            testResultsDescription += Resources.DecreasingValue;

            string result = string.Format("{0}§{1}§", (int)Command.Advance, System.Convert.ToInt32(Step.StepDown));
            this.Module.SendMessageResponse((short)Command.AcceptResult, result);
        }

        /// <summary>
        /// Overridden method to allow a plugin to do additional work when this plugin is started.
        /// </summary>
        protected override void OnStart()
        {
            this.ProgressText = Resources.UseArrowsToAdjustPressure;
            this.StepUpEnabled = false;
            this.StepDownEnabled = false;
            this.StartTestEnabled = false;
            string result = string.Format("{0:d}§", (int)TestCommand.StartTest);
            this.Module.SendMessageResponse((short)Command.AcceptResult, result);

            if (this.testResult == null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }
        }

        /// <summary>
        /// Called when the UI closes the plugin.
        /// </summary>
        public override void Cleanup()
        {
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
