/*
 * Lets the user pick a maintenance action from a list sent by the module, shows the maintenance
 * log as live datapoints, and sends the chosen action back on start. A START_TEST message supplies
 * the plugin datapoint, a category id and value/description pairs. The pairs fill Enumerations,
 * and the category's datapoints, taken three at a time, fill MaintenanceLog and are subscribed.
 * OnStart replies with the selected item's Id. Each update that matches a log entry appends a
 * success line to the pending text, which Cleanup copies into the history result before detaching
 * the handler.
 */
namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using CommonServiceLocator;
    using GalaSoft.MvvmLight;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Common.Models;
    using Dorvodor.Hds.Plugin.Base.Properties;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.Hds.Plugin.Generic.Model;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;

    /// <summary>
    /// Represents a view model for viewing AFT maintenance data.
    /// </summary>
    public class AftMaintenanceViewModel : PluginViewModelBase
    {
        private EnumItem selectedEnum;
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Accumulated success lines. It stays null when no matching update arrives and is copied
        /// into testResult only in Cleanup.
        /// </summary>
        private string testResultDescription;

        /// <summary>
        /// Initializes a new instance of the AftMaintenanceViewModel class.
        /// </summary>
        public AftMaintenanceViewModel()
        {
            this.Enumerations = new ObservableCollection<EnumItem>();
            this.MaintenanceLog = new ObservableCollection<AftMaintenanceRecordModel>();

            // Design-time sample collections replace the empty ones created above.
            if (IsInDesignModeStatic)
            {
                this.MaintenanceLog = new ObservableCollection<AftMaintenanceRecordModel>
                                      {
                                          new AftMaintenanceRecordModel
                                          {
                                              EcmRealTime = new DatapointModel { ValueWithUnit = "00:00:00" },
                                              EcmRunTime = new DatapointModel { ValueWithUnit = "00:00:00" },
                                              AftMaintenanceComponent = new DatapointModel { ValueWithUnit = "AFT All Reset" }
                                          }
                                      };

                this.Enumerations = new ObservableCollection<EnumItem> { new EnumItem("1", "AFT All Reset") };
                this.SelectedEnumeration = this.Enumerations[0];
            }
        }

        /// <summary>
        /// Gets or sets the currently selected enum.
        /// </summary>
        public EnumItem SelectedEnumeration
        {
            get
            {
                return this.selectedEnum;
            }

            set
            {
                this.Set(ref this.selectedEnum, value, false, "SelectedEnumeration");
            }
        }

        /// <summary>
        /// Gets the enumeration values.
        /// </summary>
        public ObservableCollection<EnumItem> Enumerations
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maintenance log entries.
        /// </summary>
        public ObservableCollection<AftMaintenanceRecordModel> MaintenanceLog
        {
            get;
            set;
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
            // Walks the payload one field at a time, where a numeric field is a command and a
            // non-numeric field is skipped. START_TEST advances position past the fields it
            // consumes, while other commands consume only their own field.
            var position = 0;

            while (position < fields.Length)
            {
                short command;
                if (short.TryParse(fields[position++], out command) == true)
                {
                    switch (command)
                    {
                        case TestCommandConst.START_TEST:
                            this.HandleStartTest(fields, ref position);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Peforms necessary cleanup when the view model is destroyed.
        /// </summary>
        public override void Cleanup()
        {
            if (this.testResult != null)
            {
                this.testResult.ResultDescription = this.testResultDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }

            this.Module.DatapointReceived -= this.Module_DatapointReceived;

            base.Cleanup();
        }

        /// <summary>
        /// Sends the selected enum value as a response the START TEST command. 
        /// </summary>
        protected override void OnStart()
        {
            // Nothing is sent while no item is selected. The result object is created on the first
            // start with a selection and reused afterwards.
            if (this.selectedEnum != null)
            {
                if (this.testResult == null)
                {
                    this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
                }

                // The d format writes the command's numeric value, so with a selected Id of "1"
                // the payload is that number, §, 1, §.
                var payload = string.Format(
                    "{0:d}§{1}§",
                    TestCommand.START_TEST_RESPONSE,
                    this.selectedEnum.Id);
                this.Module.SendMessageResponse(0, payload);
            }
        }

        private void HandleStartTest(string[] fields, ref int index)
        {
            // The plugin datapoint is always read from field 2 of the whole payload, independent
            // of index.
            this.Datapoint = this.Module.CreateDatapoint(uint.Parse(fields[2]));
            this.Datapoint.UpdateDescriptions();

            // index arrives one past the command, so skipping four more puts the category id at
            // command + 5 and the pair count at command + 6. With the command in fields[0], these
            // are fields[5] and fields[6]. Each pair that follows is a value, then a description.
            index += 4;
            var id = int.Parse(fields[index++]);
            var count = int.Parse(fields[index++]);

            for (var i = 0; i < count; i++)
            {
                var val = fields[index++];
                var desc = fields[index++];

                this.Enumerations.Add(new EnumItem(val, desc));
            }

            // Reading element 0 needs at least one pair to have been added, either here or by an
            // earlier message. Otherwise it throws.
            this.SelectedEnumeration = this.Enumerations[0];
            this.ProgressText = Resources.PressStartToBegin;

            // Datapoints come in triples of run time, real time and component. A count that is not
            // a multiple of three makes the i + 1 or i + 2 access throw.
            var datapoints = this.Module.GetCategoryById(id).GetDatapoints();
            for (var i = 0; i < datapoints.Count; i += 3)
            {
                this.MaintenanceLog.Add(new AftMaintenanceRecordModel
                {
                    EcmRunTime = new DatapointModel(datapoints[i]),
                    EcmRealTime = new DatapointModel(datapoints[i + 1]),
                    AftMaintenanceComponent = new DatapointModel(datapoints[i + 2])
                });
            }

            this.DatapointsSubscribed.AddRange(datapoints);
            // The handler is attached before subscribing, so updates produced by the subscription
            // reach it.
            this.Module.DatapointReceived += this.Module_DatapointReceived;
            this.Module.SubscribeDatapoints(datapoints);
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            var found = false;

            // Each update is checked against every entry, so an id shared by several entries
            // updates all of them. Within one entry, only the first matching field is updated.
            foreach (var entry in this.MaintenanceLog)
            {
                if (entry.AftMaintenanceComponent.Id == e.Datapoint.Id)
                {
                    entry.AftMaintenanceComponent.UpdateDatapoint(e.Datapoint);
                    found = true;
                }
                else if (entry.EcmRealTime.Id == e.Datapoint.Id)
                {
                    entry.EcmRealTime.UpdateDatapoint(e.Datapoint);
                    found = true;
                }
                else if (entry.EcmRunTime.Id == e.Datapoint.Id)
                {
                    entry.EcmRunTime.UpdateDatapoint(e.Datapoint);
                    found = true;
                }
            }

            if (found)
            {
                // One line is added per matching update, using the currently selected item's
                // Value. Repeated updates with an unchanged selection therefore add identical
                // lines.
                this.testResultDescription +=
                    this.SelectedEnumeration.Value + " " + Resources.Successful + System.Environment.NewLine;
            }
        }
    }
}
