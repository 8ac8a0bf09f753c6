/*
 * Shows the injector code datapoints of one category as editable grid rows, sends the changed
 * codes back to the module and records the session as a vehicle history test result. A StartTest
 * message sets the main Datapoint and fills both injectorDatapoints and GridValues; rows in the
 * two are matched by datapoint Id. OnStart sends every row marked Changed, an Exit message rereads
 * all values into the grid, and Cleanup stores the text gathered in testResultsDescription.
 */
namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    using CommonServiceLocator;
    using GalaSoft.MvvmLight;
    using Entities;
    using Model;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Plugin.Base.Properties;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;
    using Dorvodor.Xvds;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CaterpillarResources = Dorvodor.Hds.Plugin.Caterpillar.Properties.Resources;

    /// <summary>
    /// MVVM pattern View Model for listing injector codes
    /// </summary>
    public class InjectorCodesViewModel : PluginViewModelBase
    {
        #region Fields

        /// <summary>
        /// Every datapoint added by StartTest messages; Exit rereads each one, so each must have
        /// exactly one GridValues row with the same Id.
        /// </summary>
        private List<IXvdsDatapoint> injectorDatapoints;

        /// <summary>
        /// Text built up by OnStart and the Exit message, and copied into the test result in
        /// Cleanup.
        /// </summary>
        private string testResultsDescription;

        /// <summary>
        /// Created on the first OnStart only; if OnStart never runs it stays null and Cleanup
        /// stores nothing.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public InjectorCodesViewModel()
        {
            this.injectorDatapoints = new List<IXvdsDatapoint>();
            this.GridValues = new ObservableCollection<InjectorCodeModel>();

            // Generate test data for display in Blend or Visual Studio
            if (IsInDesignModeStatic)
            {
                // Design mode replaces the empty collection with six sample rows.
                this.GridValues = new ObservableCollection<InjectorCodeModel>()
                {
                    new InjectorCodeModel() { Index = 1, Description = "Injector 1", DecimalValue = "1" },
                    new InjectorCodeModel() { Index = 2, Description = "Injector 2", DecimalValue = "2" },
                    new InjectorCodeModel() { Index = 3, Description = "Injector 3", DecimalValue = "3" },
                    new InjectorCodeModel() { Index = 4, Description = "Injector 4", DecimalValue = "4" },
                    new InjectorCodeModel() { Index = 5, Description = "Injector 5", DecimalValue = "5" },
                    new InjectorCodeModel() { Index = 6, Description = "Injector 6", DecimalValue = "6" },
                };
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the grid values
        /// </summary>
        public ObservableCollection<InjectorCodeModel> GridValues { get; private set; }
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
                case (int)Entities.Command.StartTest:
                    this.HandleStartTestCommand(ref index, fields);
                    break;
                case (int)Entities.Command.Exit:
                    this.TestAcceptingInput = true;
                    // Values are read again from the module, so the grid shows what the module now
                    // holds and every row is marked unchanged.
                    this.RequestInjectorCodes(this.injectorDatapoints);
                    this.testResultsDescription += Resources.TestCompleted + Environment.NewLine;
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
            // Expected fields: [0] command, [1] skipped, [2] main datapoint id, [3] category id;
            // for example "5", "x", "300", "12" gives datapoint 300 and category 12.
            index++; // Intentionally ignoring the first parameter

            uint datapointId = uint.Parse(fields[index++]);

            this.Datapoint = this.Module.CreateDatapoint(datapointId);
            this.Datapoint.UpdateAttributes(DatapointAttributes.All);
            this.Datapoint.UpdateDescriptions();

            int categoryId = int.Parse(fields[index++]);
            // A later StartTest appends more rows; RequestInjectorCodes uses Single, which throws
            // when an Id matches zero or several rows.
            IList<IXvdsDatapoint> datapoints = this.Module.GetCategoryById(categoryId).GetDatapoints();

            this.injectorDatapoints.AddRange(datapoints);
            // One-based row number that OnStart writes into the outgoing message as the injector
            // index.
            int count = 1;

            foreach (IXvdsDatapoint datapoint in datapoints)
            {
                datapoint.UpdateDescriptions();
                // Only the value is read for these datapoints, not all attributes.
                datapoint.UpdateAttributes(DatapointAttributes.Value);

                InjectorCodeModel model = new InjectorCodeModel()
                {
                    Index = count,
                    Id = datapoint.Id,
                    Changed = false,
                    Description = datapoint.LongDescription
                };

                model.DecimalValue = datapoint.Value;
                // Changed is cleared again after DecimalValue is assigned, so a newly loaded row
                // starts unchanged.
                model.Changed = false;

                this.GridValues.Add(model);
                count++;
            }
        }

        /// <summary>
        /// Requests the injector codes
        /// </summary>
        /// <param name="datapoints">The injector datapoints to read.</param>
        private void RequestInjectorCodes(List<IXvdsDatapoint> datapoints)
        {
            foreach (IXvdsDatapoint datapoint in datapoints)
            {
                datapoint.UpdateAttributes(DatapointAttributes.Value);
                this.GridValues.Single(x => x.Id == datapoint.Id).Changed = false;
                this.GridValues.Single(x => x.Id == datapoint.Id).PreviousValue = string.Empty;
                this.GridValues.Single(x => x.Id == datapoint.Id).DecimalValue = datapoint.Value;
            }
        }

        /// <summary>
        /// Overridden method to allow a plugin to do additional work when this plugin is started.
        /// </summary>
        protected override void OnStart()
        {
            this.TestAcceptingInput = false;

            // The message is the StartTest code, then the changed-row count, then an index and
            // four-digit code for each changed row.
            string result = string.Format("{0:d}§", (int)TestCommand.StartTest);
            string grid = string.Empty;
            int count = 0;

            foreach (InjectorCodeModel injectorCode in GridValues)
            {
                int injectorCodeValue;

                // Leading zeros are trimmed before parsing; "0123" becomes 123 and is sent as row
                // index§0123§. An all-zero code trims to an empty string, fails TryParse and is
                // left out.
                if (injectorCode.Changed && int.TryParse(injectorCode.DecimalValue.TrimStart('0'), out injectorCodeValue))
                {
                    count++;
                    injectorCode.Changed = false;
                    grid += string.Format("{0}§{1:0000}§", injectorCode.Index, injectorCodeValue);
                }
            }

            // The count goes before the pairs, so it is known only after the loop; with rows 2 and
            // 5 changed the result ends in 2§2§0123§5§0456§.
            result += string.Format("{0}§{1}", count, grid);

            this.Module.SendMessageResponse((short)Command.AcceptResult, result);

            if (this.testResult == null)
            {
                // Uses the main Datapoint, so a StartTest message must be handled before OnStart.
                this.testResult = new VehicleHistoryTestResult(this.Datapoint.LongDescription, null);
            }

            this.testResultsDescription += CaterpillarResources.InjectorValuesColon + Environment.NewLine;

            // Every row is logged, changed or not, without leading zeros; "0042" is written as 42.
            foreach (InjectorCodeModel injectorCode in GridValues)
            {
                int injectorCodeValue;

                if (int.TryParse(injectorCode.DecimalValue.TrimStart('0'), out injectorCodeValue))
                {
                    this.testResultsDescription += string.Format("{0}{1}", injectorCodeValue, Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Called when the UI closes the plugin.
        /// </summary>
        public override void Cleanup()
        {
            if (this.testResult != null)
            {
                // Stores the whole gathered text, including lines added by an Exit message after
                // OnStart.
                this.testResult.ResultDescription = this.testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(this.testResult);
            }
            
            base.Cleanup();
        }
        #endregion
    }
}
