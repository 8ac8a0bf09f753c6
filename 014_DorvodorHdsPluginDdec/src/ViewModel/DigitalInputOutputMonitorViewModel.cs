/*
 * Shows pairs of pin and state datapoints for a digital input/output monitor test and keeps the
 * state values up to date. A 201 message creates the test datapoint, picks the pin and state
 * categories from the test command, builds one record per pin and subscribes to both categories. A
 * 200 message shows a dialog and sends the chosen button back to the module. Incoming datapoint
 * updates refresh the matching record's state. Cleanup stores a vehicle history result named after
 * the test datapoint and detaches the update handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Ddec.Entities;
using Dorvodor.Hds.Plugin.Ddec.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Ddec.ViewModel
{
    public class DigitalInputOutputMonitorViewModel : PluginViewModelBase
    {
        #region Class Data
        /// <summary>
        /// Both category ids are set only by GetCategoryForPinAndState; if the command matches no
        /// case, they keep their previous or default values.
        /// </summary>
        private CategoryId pinCategoryId;
        private CategoryId stateCategoryId;
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Each record pairs a pin datapoint with the state datapoint at the same position in its
        /// category.
        /// </summary>
        public ObservableCollection<DigitalInputOutputRecordModel> Records { get; private set; }
        #endregion

        #region Constructors and Destructor
        public DigitalInputOutputMonitorViewModel()
        {
            Records = new ObservableCollection<DigitalInputOutputRecordModel>();

            // These sample rows exist only for the designer and are never added at runtime.
            if (IsInDesignMode)
            {
                Records.Add(new DigitalInputOutputRecordModel(new DatapointModel { Description = "Output Pin B1", ValueWithUnit = "Check Engine Light" }, new DatapointModel { ValueWithUnit = "Ground" }));
                Records.Add(new DigitalInputOutputRecordModel(new DatapointModel { Description = "Output Pin B2", ValueWithUnit = "Stop Engine Light" }, new DatapointModel { ValueWithUnit = "Open" }));
                Records.Add(new DigitalInputOutputRecordModel(new DatapointModel { Description = "Output Pin F3", ValueWithUnit = "Ignition Relay" }, new DatapointModel { ValueWithUnit = "Ground" }));
            }
        }
        #endregion

        #region Overridden Method(s)
        public override void ParseMessage(string[] fields)
        {
            // fields[0] always holds the message type. For a 201 message, fields[2] holds the test
            // datapoint id and fields[3] the test command.
            short messageType = short.Parse(fields[0]);

            switch (messageType)
            {
                case 201:

                    var testDatapointId = uint.Parse(fields[2]);

                    // The base class holds this Datapoint, and Cleanup later reads its long
                    // description, so a 201 message must arrive before Cleanup runs.
                    Datapoint = Module.CreateDatapoint(testDatapointId);
                    Datapoint.UpdateDescriptions();

                    var testCommand = int.Parse(fields[3]);

                    // This call must come before PopulateDatapoints, which reads both category
                    // ids.
                    GetCategoryForPinAndState(testCommand);

                    PopulateDatapoints();

                    break;
                case 200:
                    // If no receiver invokes the callback, result stays None and "None" is sent
                    // back.
                    var result = MessageBoxResult.None;
                    Messenger.Default.Send(new DialogMessage(fields[1], m => { result = m; })
                    {
                        // fields[2] and fields[3] carry the integer values of the WPF enums; for
                        // example "1" gives OKCancel and "48" gives Warning.
                        Button = (MessageBoxButton)int.Parse(fields[2]),
                        Caption = String.Empty,
                        Icon = (MessageBoxImage)int.Parse(fields[3])
                    });

                    // The enum name is sent as text, for example "OK", "Cancel" or "None".
                    Module.SendMessageResponse(0, result.ToString());

                    break;
            }
        }

        public void PopulateDatapoints()
        {
            var pinDatapoints = Module.GetCategoryById((int)pinCategoryId).GetDatapoints(DatapointAttributes.ValueWithUnits).ToList();
            var stateDatapoints = Module.GetCategoryById((int)stateCategoryId).GetDatapoints(DatapointAttributes.ValueWithUnits).ToList();

            // Pins and states are paired by index. With three pins the loop makes three records
            // and reads states 0 to 2, so the state list must be at least as long as the pin list.
            for (int i = 0; i < pinDatapoints.Count; i++)
            {
                var record = new DigitalInputOutputRecordModel(
                    new DatapointModel(pinDatapoints[i]),
                    new DatapointModel(stateDatapoints[i]));
                Records.Add(record);
            }

            DatapointsSubscribed.AddRange(pinDatapoints);
            DatapointsSubscribed.AddRange(stateDatapoints);

            // The handler is attached before subscribing, so values sent in reply to the
            // subscription reach it.
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        /// <summary>
        /// Commands 108 and 109 share a mapping, as do 115 and 116.
        /// </summary>
        public void GetCategoryForPinAndState(int testCommand)
        {
            switch (testCommand)
            {
                case 108:
                case 109:
                    stateCategoryId = CategoryId.DigitalOutputFunctionStateDdec34;
                    pinCategoryId = CategoryId.EcmActiveOutputFunction;
                    break;
                case 110:
                    stateCategoryId = CategoryId.InputFunctionStateDdec34;
                    pinCategoryId = CategoryId.EcmInputFunctionDdec34;
                    break;
                case 113:
                    stateCategoryId = CategoryId.DigitalInputState;
                    pinCategoryId = CategoryId.DigitalInputFunction;
                    break;
                case 115:
                case 116:
                    stateCategoryId = CategoryId.DigitalOutputState;
                    pinCategoryId = CategoryId.DigitalOutputPins;
                    break;
            };
        }

        void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Only state datapoint ids are matched, so updates to pin datapoints change nothing.
            // If several records share an id, only the first is updated.
            var record = Records.FirstOrDefault(r => r.State.Datapoint.Id == e.Datapoint.Id);

            if (record != null)
            {
                record.State.UpdateDatapoint(e.Datapoint);
            }
        }

        public override void Cleanup()
        {
            // The second argument passed to the result is null.
            testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);

            CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
        #endregion
    }
}
