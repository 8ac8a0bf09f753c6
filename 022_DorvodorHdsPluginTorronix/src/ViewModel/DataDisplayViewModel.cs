/*
 * Shows a data-display routine as rows of six values, each row built from consecutive datapoints
 * of one module category and kept current from live datapoint events. The start message names the
 * test datapoint, the category and a routine id; its points are subscribed and wrapped in models,
 * and DatapointReceived updates the model with the matching Id. Cleanup detaches the handler and
 * stores a result record with no description.
 */
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torronix.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Dorvodor.Hds.Plugin.Torronix.ViewModel
{
    public class DataDisplayViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Collection of records
        /// </summary>
        public ObservableCollection<DataDisplayRecordModel> Records { get; private set; }

        private IList<DatapointModel> recordDatapoints = new List<DatapointModel>();
        private VehicleHistoryTestResult testResult;

        public DataDisplayViewModel()
        {
            Records = new ObservableCollection<DataDisplayRecordModel>();

            if (IsInDesignMode)
            {
                Records.Add(new DataDisplayRecordModel(
                    new DatapointModel { ValueWithUnit = "Engine Coolant Level" }, //categoryIndex
                    new DatapointModel { ValueWithUnit = "65535" },         //parameterIndex
                    new DatapointModel { ValueWithUnit = "-0.1" },         //activeTimeRunning
                    new DatapointModel { ValueWithUnit = "-0.1" },   //activeTimeSpecified
                    new DatapointModel { ValueWithUnit = "-1 sec" },       //activeTimeAccumulated
                    new DatapointModel { ValueWithUnit = "-1 sec" }     //countdownTimer
                    ));
            }
        }

        /// <summary>
        /// Parse the message
        /// </summary>
        /// <param name="fields"></param>
        public override void ParseMessage(string[] fields)
        {
            // Only the start message is handled; other ids are ignored.
            short command = short.Parse(fields[0]);
            switch (command)
            {
                case (short)TestResultsCommand.StartSpecialTest:
                    HandleStartTestMessage(fields);
                    break;
            }
        }

        /// <summary>
        /// Field layout: [2] test datapoint id, [3] category id, [4] routine id.
        /// </summary>
        private void HandleStartTestMessage(string[] fields)
        {
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();
            var categoryId = int.Parse(fields[3]);
            var category = Module.GetCategoryById(categoryId);
            var points = category.GetDatapoints(DatapointAttributes.ValueWithUnits);
            DatapointsSubscribed.AddRange(points);
            recordDatapoints = points.Select(o => new DatapointModel(o)).ToList();

            // The bound keeps i+5 in range, and a leftover group of fewer than six is not shown.
            // For example, 14 points give rows from 0 and 6, and points 12 and 13 are dropped.
            for (var i = 0; i < recordDatapoints.Count - 5; i += 6)
            {
                var resultModel = new DataDisplayRecordModel(
                    recordDatapoints[i],
                    recordDatapoints[i + 1],
                    recordDatapoints[i + 2],
                    recordDatapoints[i + 3],
                    recordDatapoints[i + 4],
                    recordDatapoints[i + 5]);
                Records.Add(resultModel);
            }

            // The handler is attached before subscribing so the first values are not missed.
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);
            var routineId = int.Parse(fields[4]);
            // Routine 30 only displays parameters, so the user is told that before viewing.
            if (routineId == 30)
            {
                var message = Dorvodor.Hds.Plugin.Torronix.Properties.Resources.YouCanOnlyViewParameters;
                Messenger.Default.Send(new DialogMessage(message, null)
                {
                    Button = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Asterisk
                });
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Linear search by datapoint Id; models without a datapoint are skipped.
            var dataPoint = recordDatapoints.FirstOrDefault(o => o.Datapoint?.Id == e.Datapoint.Id);
            if (dataPoint != null)
            {
                dataPoint.UpdateDatapoint(e.Datapoint);
            }
        }

        public override void Cleanup()
        {
            // upon cleanup (if user presses Quit), create an empty result if none exists
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
             
                var storage = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(testResult);
            }

            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
    }
}
