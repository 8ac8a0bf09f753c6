/*
 * Shows a sensor calibration screen with a slider and a live parameter reading. Message 201 names
 * the main datapoint and three watched datapoints: parameter name, slider value and parameter
 * value. It also sets the slider range and the initial values, then subscribes to all three
 * datapoints. From then on Module_DatapointReceived keeps the name, slider position and progress
 * text current. Cleanup detaches the handler, unsubscribes and stores the test result.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    public class SensorCalibrationViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Number of watched datapoints. Their position in subscribedDatapoints fixes their role: 0
        /// is the name, 1 the slider value and 2 the displayed value.
        /// </summary>
        private const int NumberDatapoints = 3;
        #region - Fields -
        private double sliderValue;
        private double sliderMinimum;
        private double sliderMaximum;
        private Visibility sliderVisibility;

        private string shownParamName;
        private string shownParamValue;
        private List<IXvdsDatapoint> subscribedDatapoints;
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;
        #endregion

        #region - Constructors -
        public SensorCalibrationViewModel()
        {
            StartTestVisible = false;
            SliderVisibility = Visibility.Visible;

            subscribedDatapoints = new List<IXvdsDatapoint>();

            if (ViewModelBase.IsInDesignModeStatic)
            {
                SliderValue = 50;
                SliderMinimum = 0;
                SliderMaximum = 100;
                ShownParamName = "Parameter";
                ShownParamValue = "Value";
                ProgressText = "Just to show some text.";
            }
        }
        #endregion

        #region - Properties -
        public double SliderValue { get => sliderValue; set => Set(ref sliderValue, value); }
        public double SliderMaximum { get => sliderMaximum; set => Set(ref sliderMaximum, value); }
        public double SliderMinimum { get => sliderMinimum; set => Set(ref sliderMinimum, value); }
        public Visibility SliderVisibility { get => sliderVisibility; set => Set(ref sliderVisibility, value); }
        public string ShownParamName { get => shownParamName; set => Set(ref shownParamName, value); }
        public string ShownParamValue { get => shownParamValue; set => Set(ref shownParamValue, value); }
        #endregion

        #region - Methods -
        public override void ParseMessage(string[] fields)
        {
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
                return;

            int fieldIndex = 0;
            int command = int.Parse(fields[fieldIndex++]);

            switch (command)
            {
                case 201: // Start Test
                    HandleStartTestCommand(ref fieldIndex, fields);
                    break;
            }
        }

        private void HandleStartTestCommand(ref int index, string[] fields)
        {
            // After the count come the main datapoint id, three watched ids, the slider maximum,
            // the slider minimum and one field that is skipped.
            index++; // Count from decision point text is always 0.

            Datapoint = Module.CreateDatapoint(uint.Parse(fields[index++]));
            Datapoint.UpdateDescriptions();

            for (var iIndex = 0; iIndex < NumberDatapoints; iIndex++)
            {
                // Ids are read in role order, so their order in the message decides which one
                // drives the name, the slider and the value.
                var value = Convert.ToUInt32(fields[index++]);
                var dataPoint = Module.CreateDatapoint(value);
                dataPoint.UpdateDescriptions();
                dataPoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                subscribedDatapoints.Add(dataPoint);
            }

            // The maximum comes before the minimum in the message; both are parsed as integers.
            SliderMaximum = Convert.ToInt32(fields[index++]);
            SliderMinimum = Convert.ToInt32(fields[index++]);


            ShownParamName = subscribedDatapoints[0].LongDescription;

            // An invalid slider value leaves the slider and the shown value as they were.
            if (subscribedDatapoints[1].IsValidValue)
            {
                SliderValue = Convert.ToDouble(subscribedDatapoints[1].Value);
                ShownParamValue = subscribedDatapoints[1].ValueWithUnit;
            }

            index++;

            // An invalid current value blanks the progress text.
            if (subscribedDatapoints[2].IsValidValue)
            {
                ProgressText = subscribedDatapoints[2].ValueWithUnit;
            }
            else
            {
                ProgressText = string.Empty;
            }

            // Subscribing happens after the initial values are set, so live updates replace them
            // from here on.
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(subscribedDatapoints);

            // Created only on the first 201 message, named after the main datapoint.
            if (testResult == null)
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            e.Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            // The matching slot decides which field changes. The loop returns on the first match,
            // so an id that appears in two slots only updates the lower one.
            for (int iIndex = 0; iIndex < NumberDatapoints; iIndex++)
            {
                if (e.Datapoint.Id == subscribedDatapoints[iIndex].Id)
                {
                    switch (iIndex)
                    {
                        case 0: // Parameter Name
                            ShownParamName = subscribedDatapoints[iIndex].LongDescription;
                            return;
                        case 1: // Slider value...
                            // A value that does not parse as a double leaves the slider where it
                            // is.
                            if (double.TryParse(subscribedDatapoints[iIndex].Value, out var result))
                                SliderValue = result;
                            return;
                        case 2: // Parameter Value
                            // These placeholder texts blank the progress text instead of being
                            // shown.
                            if (subscribedDatapoints[iIndex].ValueWithUnit != "N/A" &&
                                subscribedDatapoints[iIndex].ValueWithUnit != "NA" &&
                                subscribedDatapoints[iIndex].ValueWithUnit != "--" )
                            {
                                ProgressText = subscribedDatapoints[iIndex].ValueWithUnit;
                            }
                            else
                            {
                                ProgressText = string.Empty;
                            }
                            return;
                    }
                }
            }
        }

        public override void Cleanup()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.UnsubscribeDatapoints(subscribedDatapoints);

            if (testResult != null)
            {
                // The completion line is appended once here at cleanup, because this screen
                // handles no 206 message.
                testResultsDescription += Base.Properties.Resources.TestCompleted;
                testResult.ResultDescription = testResultsDescription;
                var storage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(testResult);
            }

            base.Cleanup();
        }
        #endregion
    }
}
