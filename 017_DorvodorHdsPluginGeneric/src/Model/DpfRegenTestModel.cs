/*
 * Parses a DPF regeneration test's start message into the step datapoint, the precondition list
 * and the warning text. The message is a string array that is read left to right, and one running
 * index is passed by ref through every helper. ParseFromStartMessage must run first because it
 * stores the module from which every datapoint is created. GetTestSteps may skip a block when the
 * step's description contains STANDARD. It then reads the preconditions and jumps over the
 * operations. StartTestCommand later builds the start string from whichever step datapoint was
 * kept.
 */
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class DpfRegenTestModel : IDisposable
    {
        private IXvdsModule? associatedModule;
        private IXvdsDatapoint? stepDatapoint;

        public DpfRegenTestModel()
        {
            PreconditionValues = new List<ConditionalValueModel>();
        }

        public List<ConditionalValueModel> PreconditionValues { get; set; }
        public string? WarningText { get; set; }

        public string? StartTestCommand
        {
            get
            {
                // Each field is followed by '§'. The fields are the command code, 1 for true, the
                // step datapoint id, two zeros and -1. The id is empty if parsing has not run.
                return $"{(ushort)TestCommand.StartTestButtonClicked}§{System.Convert.ToInt16(true)}§{stepDatapoint?.Id}§{0}§{0}§{-1}§";
            }
        }

        public void ParseFromStartMessage(IXvdsModule module, string[] fields)
        {
            associatedModule = module;

            // The first three fields are not read here, so parsing starts at index 3 with the step
            // count.
            int fieldsIndex = 3;
            GetTestSteps(fields, ref fieldsIndex);
        }

        private void GetTestSteps(string[] fields, ref int fieldsIndex)
        {
            var needsSkip = false;
            int steps = Convert.ToInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);
            // The step count is read first and the step datapoint id next, and each read advances
            // the shared index by one.
            stepDatapoint = associatedModule!.CreateDatapoint(Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture));
            stepDatapoint.UpdateDescriptions();
            stepDatapoint.UpdateAttributes(DatapointAttributes.Description);

            // Special logic to pull "Standard" steps
            // Index 0 is initial condition and index len-1 is completed, steps to skip are in the middle of these two
            if (steps > 1 && stepDatapoint.LongDescription.ToUpper().Contains("STANDARD"))
            {
                // The middle block is consumed only when there is more than one step and the
                // upper-cased long description contains STANDARD.
                needsSkip = true;
                SkipToNextStep(fields, ref fieldsIndex);
            }

            if (needsSkip)
            {
                // This replaces the first step datapoint with the one whose id follows the skipped
                // block, so StartTestCommand sends this later id.
                stepDatapoint = associatedModule.CreateDatapoint(Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture));
                stepDatapoint.UpdateDescriptions();
                stepDatapoint.UpdateAttributes(DatapointAttributes.Description);
            }
            PullPreconditions(fields, ref fieldsIndex);
            int numOps = Convert.ToInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);

            // skip over unnecessary operations
            fieldsIndex = fieldsIndex + numOps;
            // After the operations, one more field is passed before the warning is read. For
            // example, if numOps is read from field 20 and holds 2, fields 21–22 are the
            // operations, 23 is passed, and field 24 is trimmed into WarningText.
            fieldsIndex = fieldsIndex + 1;
            var descIndex = fieldsIndex++;
            WarningText = fields[descIndex].Trim();
        }

        private void SkipToNextStep(string[] fields, ref int fieldsIndex)
        {
            // The block is a count, three fields per counted step, an operation count, that many
            // operations, and then one extra field. For example, a count of 2 at index 10 moves
            // the index to 17. With 1 operation read there, the skip ends at 20. If the first
            // count fails to parse, only that one field is consumed.
            if (int.TryParse(fields[fieldsIndex++], out var tsyncsteps))
            {
                fieldsIndex += tsyncsteps * 3; // we are skipping tbase delay
                if (int.TryParse(fields[fieldsIndex++], out var nTsyncops))
                {
                    fieldsIndex += nTsyncops;
                }
                fieldsIndex = fieldsIndex + 1;
            }
        }

        private void PullPreconditions(string[] fields, ref int fieldsIndex)
        {
            // Each precondition takes three fields: the watched datapoint id, the trigger type
            // code and the compare value.
            int numPrecondtions = Convert.ToInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);

            // get datapoints for display
            for (int i = 0; i < numPrecondtions; i++)
            {
                var watchedId = Convert.ToUInt32(fields[fieldsIndex++], CultureInfo.InvariantCulture);

                var dp = associatedModule!.CreateDatapoint(watchedId);
                dp.UpdateAttributes(DatapointAttributes.Description);
                dp.UpdateDescriptions();

                // NumberStyles.None accepts digits only, so a sign, a space or a decimal point in
                // the trigger field makes short.Parse throw.
                var op = (TriggerType)Convert.ToInt32(short.Parse(fields[fieldsIndex++], System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
                var val = fields[fieldsIndex++];
                AddPreconditionForStepItem(new ConditionalValueModel(dp, op, val));
            }
        }

        private void AddPreconditionForStepItem(ConditionalValueModel newCondition)
        {
            var added = false;
            // The new condition is offered to the existing ones in list order. The first whose
            // Update returns true takes it, and the list does not grow. Only if none accepts it is
            // it appended.
            foreach (var cond in PreconditionValues)
            {
                if (cond.Update(newCondition))
                {
                    added = true;
                    break;
                }
            }
            if (!added)
            {
                PreconditionValues.Add(newCondition);
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
