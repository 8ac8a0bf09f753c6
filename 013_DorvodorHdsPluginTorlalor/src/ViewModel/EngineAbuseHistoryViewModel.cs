using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Torlalor.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Torlalor.ViewModel
{
    /// <summary>
    ///     ViewModel for EngineAbuseHistory Torlalor plugin
    /// </summary>
    public class EngineAbuseHistoryViewModel : PluginViewModelBase
    {
        #region Globals
        /// <summary>
        /// Holds every model that Module_DatapointReceived may update, both the category models and
        /// the engine hours model. Incoming datapoints are matched to them by Id.
        /// </summary>
        private readonly System.Collections.Generic.List<DatapointModel> datapointModels = new System.Collections.Generic.List<DatapointModel>();
        #endregion

        #region Constructors
        /// <summary>
        ///     DefaultContructor
        /// </summary>
        public EngineAbuseHistoryViewModel()
        {
            // These start empty so that bindings have something to attach to before the start
            // message arrives. HandleStartTestMessage fills them and does not clear them first.
            AbuseRecordLists = new ObservableCollection<EngineAbuseRecordModel>();
            EngineHours = new DatapointModel();
        }
        #endregion

        #region Properties
        /// <summary>
        ///     Property to bind to collection of abuse record models
        /// </summary>
        public ObservableCollection<EngineAbuseRecordModel> AbuseRecordLists { get; private set; }

        /// <summary>
        ///     Property to bind to engine hours model
        /// </summary>
        public DatapointModel EngineHours { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        ///     This method is called to parse an HDS message. Called when there are no other message handlers currently
        ///     subscribed to this messasge
        /// </summary>
        /// <param name="fields">The message fields</param>
        public override void ParseMessage(string[] fields)
        {
            // Message 201 - Starts module
            if (short.TryParse(fields[0], out short firstField) && firstField == (short)TestCommand.StartTest)
            {
                HandleStartTestMessage(fields);
            }
        }

        public override void Cleanup()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
        #endregion

        #region Controller Methods/Events
        /// <summary>
        ///     Method to handle the start test message
        /// </summary>
        /// <param name="fields">The fields for the message</param>
        private void HandleStartTestMessage(string[] fields)
        {
            // Field 2 holds the id of the start module datapoint. Fields 0 and 1 are not read here
            // apart from the command code in field 0.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));     // Start module packet
            Datapoint?.UpdateDescriptions();

            // Field layout from here on: field 4 is the category count N, the next N fields are
            // category ids, and an optional engine hours datapoint id may follow.
            int index = 4;
            // Get number of categories of fault log, create record models
            int numCategories = int.Parse(fields[index++]);
            for (int c = 0; c < numCategories; c++)
            {
                // A category id that no category matches throws on the next line, because the null
                // return is not checked.
                IXvdsCategory category = Module.GetCategoryById(int.Parse(fields[index++])); // Index of category
                var historyDatapoints = category.GetDatapoints(DatapointAttributes.Description | DatapointAttributes.Value).ToList();
                // Update model descriptions if needed
                historyDatapoints.ForEach(dp => dp.UpdateDescriptions());
                var modelList = historyDatapoints.Select(dp => new DatapointModel(dp)).ToList();
                DatapointsSubscribed.AddRange(historyDatapoints);
                // Records are added in the order the category ids appear in the message, so the
                // display order follows the message.
                AbuseRecordLists.Add(CreateAbuseRecord(category, modelList));
            }

            // The engine hours id is optional. Without it, EngineHours stays the empty model
            // created in the constructor.
            if (index < fields.Length)
            {
                uint engineHoursId = uint.Parse(fields[index++]);
                IXvdsDatapoint engineHours = Module.CreateDatapoint(engineHoursId);
                engineHours.UpdateAttributes(DatapointAttributes.Description | DatapointAttributes.Value);
                engineHours.UpdateDescriptions();
                DatapointsSubscribed.Add(engineHours);
                EngineHours = new DatapointModel(engineHours);
                datapointModels.Add(EngineHours);
                // EngineHours has a private setter with no notification, so replacing the instance
                // needs this explicit change notice.
                RaisePropertyChanged(nameof(EngineHours));
            }

            // Special case for models that don't have descriptions, use threshold instead
            foreach (var model in datapointModels.Where(dp => dp.Description.EndsWith("Threshold")))
            {
                // Threshold models show the raw datapoint value as their text, skipping the usual
                // formatting. Module_DatapointReceived applies the same rule to live updates.
                model.ValueWithUnit = model.Datapoint.Value;
            }

            // The handler is attached before subscribing, so values that arrive right after
            // subscribing are not missed.
            Module.DatapointReceived += Module_DatapointReceived;
            // Subscribe to data from module
            Module.SubscribeDatapoints(DatapointsSubscribed);

            // This throws if field 2 did not resolve to a datapoint, because Datapoint is used
            // here without the null check from earlier. A result holding only the description is
            // recorded as soon as the screen starts.
            VehicleHistoryTestResult testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
        }

        /// <summary>
        ///      Create a record model by category
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="models">Models associated by category</param>
        /// <returns>The abuse record model</returns>
        private EngineAbuseRecordModel CreateAbuseRecord(IXvdsCategory category, System.Collections.Generic.List<DatapointModel> models)
        {
            EngineAbuseRecordModel abuseRecord = new EngineAbuseRecordModel(category.Description);

            // Models map by position: [0] is severity 1 time, [1] its threshold, [2]/[3] severity
            // 2, and [4]/[5] severity 3. Severity 2 is set when four are present, severity 3 when
            // all six are. With 3 or 5 models, the odd one gets no severity slot.
            if (models.Count > 0)
            {
                abuseRecord.Severity1Time = models[0];
            }
            if (models.Count > 1)
            {
                abuseRecord.Severity1Threshold = models[1];
                abuseRecord.SeverityUnits = abuseRecord.Severity1Threshold.Datapoint.Units;
            }
            if (models.Count > 3)
            {
                abuseRecord.Severity2Time = models[2];
                abuseRecord.Severity2Threshold = models[3];
                abuseRecord.Severity2ThresholdAvailable = true;
            }
            if (models.Count > 5)
            {
                abuseRecord.Severity3Time = models[4];
                abuseRecord.Severity3Threshold = models[5];
                abuseRecord.Severity3ThresholdAvailable = true;
            }
            // Coolant level and oil pressure have a comparator different than >
            if (category.Description == Properties.Resources.EngineCoolantLevel)
            {
                // A null character is stored here, which gives no visible comparator for coolant
                // level.
                abuseRecord.ThresholdComparator = '\0';
            }
            else if (category.Description == Properties.Resources.EngineOilPressure)
            {
                abuseRecord.ThresholdComparator = '<';
            }
            else
            {
                abuseRecord.ThresholdComparator = '>';
            }

            // These are added after the mapping, so every model in the category gets live updates,
            // including the ones with no severity slot.
            datapointModels.AddRange(models);

            return abuseRecord;
        }

        /// <summary>
        ///     Event handler for incoming datapoint data
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The datapoint event arguments</param>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Only the first model with a matching Id is updated.
            DatapointModel model = datapointModels.FirstOrDefault(dpm => dpm.Id == e.Datapoint.Id);
            if (model != null)
            {
                // This rule must match the one in HandleStartTestMessage. A threshold keeps its
                // raw text, while every other model takes the full datapoint.
                if (model.Description.EndsWith("Threshold"))
                {
                    model.ValueWithUnit = e.Datapoint.Value;
                }
                else
                {
                    model.UpdateDatapoint(e.Datapoint);
                }
            }
        }
        #endregion
    }
}
