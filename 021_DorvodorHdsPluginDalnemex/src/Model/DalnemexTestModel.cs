/*
 * Holds one guided vehicle test built from the fields of a start message the vehicle sends.
 * ParseFromStartMessage resets all state, then hands one shared field index, by reference, through
 * the step, warning, setup and selection parsers in a fixed order, each taking exactly the fields
 * it knows. The order must match the message layout, since a parser that takes one field too many
 * or too few shifts every later read. After parsing, the caller walks the steps with StepIndex and
 * MoveToNextStep, and StartTestCommand builds the start request from the current step and the
 * chosen selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Plugin.Dalnemex.Entities;
using Dorvodor.Hds.Plugin.Dalnemex.Properties;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Dalnemex.Model
{
    public class DalnemexTestModel : IDisposable
    {
        #region > Variables

        /// <summary>
        /// Filled only by GetTestSteps, in message order; StepIndex points into it.
        /// </summary>
        private List<StepItem> steps;
        /// <summary>
        /// Module passed to ParseFromStartMessage; every datapoint built while parsing comes from
        /// it, so the private parsers must not run before it is set.
        /// </summary>
        private IXvdsModule associatedModule;

        #endregion

        #region > Constructor

        public DalnemexTestModel()
        {
            Initialize();
        }

        #endregion

        #region  > Properties

        public IXvdsDatapoint MainTestDatapoint { get; private set; }

        public int ScreenId { get; private set; }

        /// <summary>
        /// Reads the list directly, so with no steps parsed this throws
        /// ArgumentOutOfRangeException, and so does LastStep.
        /// </summary>
        public StepItem Step
        {
            get { return steps[StepIndex]; }
        }

        public StepItem LastStep
        {
            get { return steps[NumberOfTestSteps - 1]; }
        }

        /// <summary>
        /// True while a step follows the current one; with 3 steps, indexes 0 and 1 give true and 2
        /// gives false.
        /// </summary>
        public bool MoreStepsLeft
        {
            get { return StepIndex < NumberOfTestSteps - 1; }
        }

        public bool NeedsDelay { get; set; }

        public int SelectedDelayTime { get; set; }
        public NumericValueSelection DelaySetup { get; set; }
        public string DelayNotice { get; set; }

        public bool IsCountDown { get; private set; }
        public TimeSpan CountDownTime { get; private set; }

        public string WarningText { get; set; }
        public List<string> HtmlStreams { get; private set; }

        //Selection attributes
        public List<IXvdsDatapoint> Selections { get; set; }
        public IXvdsDatapoint Selection { get; set; }
        public int SelectionData { get; set; }
        public bool Started { get; set; }
        public int StepIndex { get; set; }

        private int NumberOfTestSteps
        {
            get
            {
                if (steps != null)
                {
                    return steps.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Locks on the Selection object while it refreshes that datapoint's enumerations, and
        /// returns true only when the refreshed list exists and holds at least one entry.
        /// </summary>
        public bool IsSelectionEnumerated
        {
            get
            {
                if (Selection == null)
                {
                    return false;
                }

                lock (Selection)
                {
                    Selection.UpdateEnumerations();
                    if (Selection.Enumerations == null)
                    {
                        return false;
                    }

                    return Selection.Enumerations.Count > 0;
                }
            }
        }

        /// <summary>
        /// The "d" format writes the enum as its integer value and Convert.ToInt16(true) writes 1,
        /// so each field is a number followed by '§'. For example, with step datapoint 42, no
        /// selection and SelectionData left at -1, the text after the command number is
        /// "§1§42§0§0§-1§".
        /// </summary>
        public string StartTestCommand
        {
            get
            {
                return String.Format("{0:d}§{1:d}§{2:d}§{3:d}§{4:d}§{5:d}§", TestCommand.StartPiTest, Convert.ToInt16(true), Step.Datapoint.Id, 0, Selection != null ? Selection.Id : 0, SelectionData);
            }
        }

        #endregion

        #region  > Methods

        /// <summary>
        /// Resets everything a parse fills, so one instance can be parsed again. SelectionData
        /// starts at -1 and stays that way in StartTestCommand unless a caller sets it.
        /// </summary>
        private void Initialize()
        {
            StepIndex = 0;
            steps = new List<StepItem>();
            DelaySetup = new NumericValueSelection();
            Selections = new List<IXvdsDatapoint>();
            SelectionData = -1;
            Selection = null;
            IsCountDown = false;
            NeedsDelay = false;
            Started = false;
        }

        /// <summary>
        /// Values sent to the GUI by the vehicle, contain strings that are to be parsed
        /// Uses a '§' as a delimiter between values
        /// </summary>
        /// <param name="module">XVDS module holding this test</param>
        /// <param name="fields">Parsed string of values from the vehicle</param>
        public void ParseFromStartMessage(IXvdsModule module, string[] fields)
        {
            Initialize();
            associatedModule = module;

            // Field 0 is not read here; parsing starts at field 1 with the screen id, then the
            // main test datapoint id.
            var i = 1;
            ScreenId = int.Parse(fields[i++]);
            var testDatapointId = uint.Parse(fields[i++]);
            MainTestDatapoint = module.CreateDatapoint(testDatapointId);
            MainTestDatapoint.UpdateAttributes(DatapointAttributes.Description);
            MainTestDatapoint.UpdateDescriptions();


            // Each call continues at the index the previous one left behind: steps, then warning
            // text and HTML streams, then countdown and delay setup, then the selection category.
            GetTestSteps(fields, ref i);
            HandleWarningsWithTest(fields, ref i);
            HandleSetupScreenItems(fields, ref i);
            GetSelections(fields, ref i);
        }


        /// <summary>
        /// Moves forward one step but never past the last one. With 3 steps, going from index 2
        /// gives 3, which is put back to 2, and the method returns false.
        /// </summary>
        public bool MoveToNextStep()
        {
            StepIndex++;
            if (StepIndex > NumberOfTestSteps - 1)
            {
                StepIndex = NumberOfTestSteps - 1;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a step count, then for each step its datapoint id, preconditions, support
        /// datapoints and display type. For example, "1§7§0§0§2" describes one step, datapoint 7,
        /// with no preconditions, no support datapoints and display type 2.
        /// </summary>
        private void GetTestSteps(string[] fields, ref int fieldsIndex)
        {
            if (NumberOfTestSteps > 0)
            {
                steps.Clear();
            }

            var numberOfSteps = Convert.ToInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);
            for (var i = 0; i < numberOfSteps; i++)
            {
                var step = new StepItem(associatedModule.CreateDatapoint(Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture)));
                step.Datapoint.UpdateAttributes(DatapointAttributes.Description);
                step.Datapoint.UpdateDescriptions();

                //Pull preconditions for this step
                PullPreconditions(step, fields, ref fieldsIndex);

                //Pull main of the attached datapoints for this step
                PullAssociateDatapointsWithStep(step, fields, ref fieldsIndex);

                step.DisplayType = (DisplayType)Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);

                steps.Add(step);
            }
        }

        /// <summary>
        /// Each precondition takes three fields: a datapoint id, a trigger type and a check value
        /// that is kept as raw text.
        /// </summary>
        private void PullPreconditions(StepItem step, IList<string> fields, ref int fieldsIndex)
        {
            var numberOfPreCOnditions = Convert.ToInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);
            for (var i = 0; i < numberOfPreCOnditions; i++)
            {
                var precondtionId = Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);
                var precondition = associatedModule.CreateDatapoint(precondtionId);
                precondition.UpdateAttributes(DatapointAttributes.Description);
                precondition.UpdateDescriptions();
                // NumberStyles.None allows only plain digits, so a sign or a space in this field
                // throws FormatException.
                var triggerType = (TriggerType)Convert.ToInt32(short.Parse(fields[fieldsIndex++], NumberStyles.None, CultureInfo.InvariantCulture));
                var checkValue = fields[fieldsIndex++];

                AddPreconditionToStepItem(step, new ConditionalValueModel(precondition, triggerType, checkValue, null));
            }
        }

        private void PullAssociateDatapointsWithStep(StepItem step, IList<string> fields, ref int fieldsIndex)
        {
            var numberOfDatapoints = Convert.ToInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);
            for (var i = 0; i < numberOfDatapoints; i++)
            {
                var dpId = Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);
                var dp = associatedModule.CreateDatapoint(dpId);
                dp.UpdateAttributes(DatapointAttributes.Description);
                dp.UpdateDescriptions();
                step.SupportDatapoints.Add(dp);
            }
        }

        /// <summary>
        /// The first existing condition whose Update returns true takes in the new one. A new entry
        /// is added only when no condition accepts it.
        /// </summary>
        private void AddPreconditionToStepItem(StepItem step, ConditionalValueModel newCondition)
        {
            var updated = false;
            foreach (var condition in step.PreconditionValues)
            {
                if (condition.Update(newCondition))
                {
                    updated = true;
                    break;
                }
            }

            if (!updated)
            {
                step.PreconditionValues.Add(newCondition);
            }
        }

        /// <summary>
        /// The warning text field is always read, even when empty. An unparsable stream count
        /// becomes 0, so no stream ids are read.
        /// </summary>
        private void HandleWarningsWithTest(string[] fields, ref int fieldsIndex)
        {
            WarningText = fields[fieldsIndex++].Trim();
            HtmlStreams = new List<String>();
            var numberOfStreams = 0;
            int.TryParse(fields[fieldsIndex++], out numberOfStreams);
            //Go through all the possible HTML Streams that can be shown
            for (var i = 0; i < numberOfStreams; i++)
            {
                int streamId;
                int.TryParse(fields[fieldsIndex++], out streamId);
                // Every stream id uses up one field, but only the two known ids add caution text.
                // Any other value is skipped.
                switch ((HtmlStreamId)streamId)
                {
                    case HtmlStreamId.None:
                        break;
                    case HtmlStreamId.MafCalibration:
                        HtmlStreams.Add(Resources.MafCalibrationCaution);
                        break;
                    case HtmlStreamId.KoerInjectorGraph:
                        HtmlStreams.Add(Resources.KOERInjectorCautionBoxText);
                        break;
                }
            }
        }

        private void HandleSetupScreenItems(string[] fields, ref int fieldsIndex)
        {
            //Count down time for test
            ParseCountDownOptions(fields, ref fieldsIndex);

            //Wait time for test
            ParseDelayOptions(fields, ref fieldsIndex);
        }

        /// <summary>
        /// The six setup fields follow only when the flag is true; when it is false, none are
        /// taken. Convert.ToBoolean accepts only "True" or "False" in any case and throws on
        /// anything else.
        /// </summary>
        private void ParseDelayOptions(string[] fields, ref int fieldsIndex)
        {
            NeedsDelay = Convert.ToBoolean(fields[fieldsIndex++]);
            if (NeedsDelay)
            {
                DelaySetup.Minimum = Convert.ToInt32(fields[fieldsIndex++]);
                DelaySetup.Maximum = Convert.ToInt32(fields[fieldsIndex++]);
                DelaySetup.Default = Convert.ToInt32(fields[fieldsIndex++]);
                DelaySetup.Step = 1;
                // The label field is still read to keep the index aligned, but the next line
                // replaces its value with the resource text.
                DelaySetup.Label = fields[fieldsIndex++];
                DelaySetup.Label = Resources.DelayColon;
                DelayNotice = fields[fieldsIndex++];
                DelaySetup.Units = fields[fieldsIndex++];
            }
        }

        private void ParseCountDownOptions(string[] fields, ref int fieldsIndex)
        {
            IsCountDown = Convert.ToBoolean(fields[fieldsIndex++]);
            // Always takes two fields after the flag, the minutes and then the seconds, even when
            // IsCountDown is false. So "0§5§30" gives 5:30.
            CountDownTime = new TimeSpan(0, Convert.ToInt32(fields[fieldsIndex++]), Convert.ToInt32(fields[fieldsIndex++]));
        }

        /// <summary>
        /// A category of 0, or one that fails to parse, means the test has no selection. Otherwise
        /// every datapoint in the category is refreshed, and the first one becomes the default
        /// Selection.
        /// </summary>
        private void GetSelections(string[] fields, ref int fieldIndex)
        {
            int selectionCategory;
            if (!int.TryParse(fields[fieldIndex++], out selectionCategory) || selectionCategory == 0)
            {
                return;
            }

            var category = associatedModule.GetCategoryById(selectionCategory);
            if (category == null || category.GetDatapoints().Count == 0)
            {
                return;
            }

            Selections.AddRange(category.GetDatapoints());
            Selections.ForEach(dp =>
            {
                dp.UpdateDescriptions();
                dp.UpdateEnumerations();
                dp.UpdateAttributes(DatapointAttributes.All);
            });
            Selection = Selections.Count > 0 ? Selections[0] : null;
        }

        /// <summary>
        /// Refreshes all attributes first so the range is current. Minimum comes from the
        /// datapoint's minimum, while Default and Maximum both come from its maximum.
        /// </summary>
        public static NumericSelectionValue NumericValuePropertiesForDatapoint(IXvdsDatapoint dp)
        {
            dp.UpdateAttributes(DatapointAttributes.All);
            return new NumericSelectionValue
            {
                Minimum = Convert.ToInt32(dp.MinimumValue),
                Maximum = Convert.ToInt32(dp.MaximumValue),
                Default = Convert.ToInt32(dp.MaximumValue),
                Step = 1,
                Label = Resources.DutyCycleColon,
                Units = dp.Units,
            };
        }

        #endregion

        #region > IDisposable Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the selection and empties both lists so the model no longer refers to their
        /// datapoints.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Selection = null;
                Selections.Clear();
                steps.Clear();
            }
        }
        #endregion
    }
}
