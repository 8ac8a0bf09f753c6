/*
 * Shows a grid of input/output function datapoints for a test started by message 201. The start
 * message gives the test's datapoint, a text that picks the WTEC layout, and a list of datapoint
 * ids. These ids are split into columns of IOFunctionModel, one per header, and the first column
 * also fills FunctionDescriptions. Incoming datapoint updates are routed by id to the matching
 * cell. Quitting writes the test to vehicle history, and Cleanup detaches the update handler added
 * at start.
 */
namespace Dorvodor.Hds.Plugin.Cynono.ViewModel
{
    using Base.ViewModel;
    using GalaSoft.MvvmLight;
    using Common.Models;
    using VehicleHistory.Data;
    using Properties;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using Xvds;
    using Entities;
    using CommonServiceLocator;

    public class IOFunctionsViewModel : PluginViewModelBase
    {
        public IOFunctionsViewModel()
        {
            InputOutputFunctions = new ObservableCollection<IOFunctionModel>();
            FunctionDescriptions = new ObservableCollection<DatapointModel>();

            // Sample rows only fill the designer. At run time both collections start empty until a
            // 201 message arrives.
            if (IsInDesignModeStatic)
            {
                FunctionDescriptions.Add(new DatapointModel { Description = "Function 1" });
                FunctionDescriptions.Add(new DatapointModel { Description = "Function 2" });

                InputOutputFunctions.Add(new IOFunctionModel
                {
                    Header = "Enabled",
                    DatapointModels = new ObservableCollection<DatapointModel>
                    {
                        new DatapointModel { ValueWithUnit = "Enabled" },
                        new DatapointModel { ValueWithUnit = "Enabled" }
                    }
                });
                InputOutputFunctions.Add(new IOFunctionModel
                {
                    Header = "Available",
                    DatapointModels = new ObservableCollection<DatapointModel>
                    {
                        new DatapointModel { ValueWithUnit = "Available" },
                        new DatapointModel { ValueWithUnit = "Available" }
                    }
                });
                InputOutputFunctions.Add(new IOFunctionModel
                {
                    Header = "State",
                    DatapointModels = new ObservableCollection<DatapointModel>
                    {
                        new DatapointModel { ValueWithUnit = "On" },
                        new DatapointModel { ValueWithUnit = "Off" }
                    }
                });
                InputOutputFunctions.Add(new IOFunctionModel
                {
                    Header = "Inverted",
                    DatapointModels = new ObservableCollection<DatapointModel>
                    {
                        new DatapointModel { ValueWithUnit = "True" },
                        new DatapointModel { ValueWithUnit = "False" }
                    }
                });
            }
        }

        private string descriptionHeader;
        public string DescriptionHeader
        {
            get { return descriptionHeader; }
            set { Set(ref descriptionHeader, value); }
        }

        /// <summary>
        /// Holds the same DatapointModel instances as the first column, so updates to that column
        /// also show here.
        /// </summary>
        public ObservableCollection<DatapointModel> FunctionDescriptions { get; set; }
        public ObservableCollection<IOFunctionModel> InputOutputFunctions { get; private set; }

        public bool IsWtec { get; set; }

        public override void ParseMessage(string[] fields)
        {
            // Only field 0 picks the message. It is parsed as a short, so a non-numeric first
            // field throws, and ids other than 201 are ignored.
            var messageId = short.Parse(fields[0]);
            switch (messageId)
            {
                case 201: // start test
                    HandleStartSpecialTestMessage(fields);
                    break;
            }
        }

        private void PopulateInputOutputFunctions(List<IXvdsDatapoint> datapoints, params string[] headers)
        {
            // Datapoints are laid out column after column. With 12 datapoints and three headers
            // each column gets 4: indices 0–3 go to the first header, 4–7 to the second and 8–11
            // to the third. Integer division drops any remainder, so with 13 datapoints the last
            // one gets no cell.
            var datapointsInEachColumn = datapoints.Count / headers.Length;

            for (int col = 0; col < headers.Length; col++)
            {
                var model = new IOFunctionModel
                {
                    Header = headers[col],
                    DatapointModels = new ObservableCollection<DatapointModel>()
                };

                for (int i = 0; i < datapointsInEachColumn; i++)
                {
                    var dp = datapoints[datapointsInEachColumn * col + i];
                    // Descriptions, value and units are refreshed before wrapping, so each cell
                    // starts with current text.
                    dp.UpdateDescriptions();
                    dp.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                    model.DatapointModels.Add(new DatapointModel(dp));
                }

                InputOutputFunctions.Add(model);
            }

            // The description column reuses the first column's models rather than copies of them.
            foreach (var datapoint in InputOutputFunctions[0].DatapointModels)
            {
                FunctionDescriptions.Add(datapoint);
            }
        }

        private void HandleStartSpecialTestMessage(string[] fields)
        {
            // Field 2 is the test's own datapoint id. Its long description later names the vehicle
            // history entry.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();

            int fieldIndex = 3;
            // Field 3 is upper-cased before the check, so the WTEC test ignores case and only
            // needs the resource text somewhere inside it.
            var wtecCheck = fields[fieldIndex++].ToUpper();
            IsWtec = wtecCheck.Contains(Resources.WtecUpperCase);
            // Field 4 is a semicolon-separated list of datapoint ids. Any non-numeric token makes
            // uint.Parse throw before anything is shown.
            var vdsIds = fields[fieldIndex++].Split(';').Select(tok => uint.Parse(tok)).ToArray();

            DatapointsSubscribed = vdsIds.Select(vdsid => Module.CreateDatapoint(vdsid)).ToList();

            // The WTEC layout uses four columns under a Wire header, and the other layout uses
            // three under a Description header. The id list must therefore hold four or three
            // equal groups, in the header order given.
            if (IsWtec)
            {
                DescriptionHeader = Resources.Wire;
                PopulateInputOutputFunctions(DatapointsSubscribed, Resources.Assignment, Resources.Enabled, Resources.Inverted, Resources.Available);
            }
            else
            {
                DescriptionHeader = Resources.Description;
                PopulateInputOutputFunctions(DatapointsSubscribed, Resources.Enabled, Resources.Available, Resources.State);
            }

            // The handler is attached before subscribing, so it is already in place when the first
            // updates arrive.
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Searches every column in turn and updates only the first model whose id matches. A
            // datapoint id listed twice would refresh only its first cell.
            foreach (var dp in InputOutputFunctions.SelectMany(io => io.DatapointModels))
            {
                if (e.Datapoint.Id == dp.Id)
                {
                    dp.UpdateDatapoint(e.Datapoint);
                    break;
                }
            }
        }

        protected override void OnQuit()
        {
            // The entry carries only the test datapoint's long description and no result text.
            // Datapoint is set by the 201 message, so that message must have arrived first.
            var testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            base.OnQuit();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Removes the handler added in HandleStartSpecialTestMessage, so the view model stops
            // receiving updates.
            Module.DatapointReceived -= Module_DatapointReceived;
        }
    }
}
