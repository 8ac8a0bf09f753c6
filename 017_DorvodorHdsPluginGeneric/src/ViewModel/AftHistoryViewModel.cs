/*
 * Shows after-treatment history as rows of seven live datapoints and stores a vehicle history
 * entry on teardown. A START_TEST message names the plugin's datapoint and a category. Every
 * value-with-units datapoint of that category is subscribed, wrapped in a DatapointModel and cut
 * into consecutive groups of seven, one AftHistoryRecordModel per group. DatapointReceived events
 * then update the matching wrapper in place, and the rows show the change because they hold the
 * same objects. Cleanup stores the result and detaches the handler.
 */
namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CommonServiceLocator;
    using GalaSoft.MvvmLight;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Common.Models;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.Hds.Plugin.Generic.Model;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;

    /// <summary>
    /// Represents a view model for viewing AFT data.
    /// </summary>
    public class AftHistoryViewModel : PluginViewModelBase
    {
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Wrappers for the subscribed datapoints, in subscription order. The records hold these
        /// same instances, so updating one here updates the displayed row.
        /// </summary>
        private IList<DatapointModel> recordDatapoints = new List<DatapointModel>();

        /// <summary>
        /// Initializes a new instance of the AftHistoryViewModel class.
        /// </summary>
        public AftHistoryViewModel()
        {
            this.Records = new ObservableCollection<AftHistoryRecordModel>();

            if (this.IsInDesignMode == true)
            {
                // Design-time sample row. Its seven values follow the order the record constructor
                // takes them.
                this.Records.Add(new AftHistoryRecordModel(
                    new DatapointModel { ValueWithUnit = "12:34:56" },
                    new DatapointModel { ValueWithUnit = "12 %" },
                    new DatapointModel { ValueWithUnit = "2 %" },
                    new DatapointModel { ValueWithUnit = "222.5 DegC" },
                    new DatapointModel { ValueWithUnit = "1050.2 DegC" },
                    new DatapointModel { ValueWithUnit = "1400.6 DegC" },
                    new DatapointModel { ValueWithUnit = "123.2 kPa" }));
            }
        }

        /// <summary>
        /// Gets the history records to display.
        /// </summary>
        public ObservableCollection<AftHistoryRecordModel> Records { get; private set; }

        /// <summary>
        /// Processes a parsed datapoint message to update the datapoints that
        /// are displayed in the view.
        /// </summary>
        /// <param name="fields">
        /// The message payload that contains the datapoint(s).
        /// </param>
        public override void ParseMessage(string[] fields)
        {
            // Only the first field is read as the command. An empty or non-numeric first field
            // makes short.Parse throw, and any command other than START_TEST is ignored.
            var command = short.Parse(fields[0]);

            if (command == TestCommandConst.START_TEST)
            {
                this.HandleStartTestMessage(fields);
            }
        }

        /// <summary>
        /// Peforms necessary cleanup when the view model is destroyed.
        /// </summary>
        public override void Cleanup()
        {
            // A result is stored only when a start message has set the datapoint.
            if (this.Datapoint != null)
            {
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }

            this.Module.DatapointReceived -= this.Module_DatapointReceived;

            base.Cleanup();
        }

        private void HandleStartTestMessage(string[] fields)
        {
            // Counting from the command at field 0, field 2 holds this plugin's own datapoint id
            // and field 3 the category id.
            this.Datapoint = this.Module.CreateDatapoint(uint.Parse(fields[2]));
            this.Datapoint.UpdateDescriptions();

            var id = int.Parse(fields[3]);
            this.DatapointsSubscribed.AddRange(
                this.Module.GetCategoryById(id).GetDatapoints(DatapointAttributes.ValueWithUnits));

            // Built from everything in DatapointsSubscribed, not only the datapoints just added.
            this.recordDatapoints = this.DatapointsSubscribed.Select(dp => new DatapointModel(dp)).ToList();

            // The bound Count - 6 lets only complete groups of seven through. For example, 15
            // datapoints give i = 0 and 7, so two records are made and the fifteenth datapoint is
            // in no row.
            for (int i = 0; i < this.recordDatapoints.Count - 6; i += 7)
            {
                var record = new AftHistoryRecordModel(
                    this.recordDatapoints[i],
                    this.recordDatapoints[i + 1],
                    this.recordDatapoints[i + 2],
                    this.recordDatapoints[i + 3],
                    this.recordDatapoints[i + 4],
                    this.recordDatapoints[i + 5],
                    this.recordDatapoints[i + 6]);
                this.Records.Add(record);
            }

            // The handler is attached before subscribing, so values delivered as a result of the
            // subscription find it in place.
            this.Module.DatapointReceived += this.Module_DatapointReceived;
            this.Module.SubscribeDatapoints(this.DatapointsSubscribed);
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Matches on datapoint id and updates only the first wrapper found. Events for ids not
            // in the list are ignored.
            var datapoint = this.recordDatapoints.FirstOrDefault(rd => rd.Datapoint != null && rd.Datapoint.Id == e.Datapoint.Id);
            if (datapoint != null)
            {
                datapoint.UpdateDatapoint(e.Datapoint);
            }
        }
    }
}
