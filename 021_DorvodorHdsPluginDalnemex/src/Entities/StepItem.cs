/*
 * Wraps one vehicle datapoint as a test step, along with its precondition and support datapoints.
 * The step status comes live from the datapoint's value unless a value has been assigned locally.
 * Update drops the local value so the datapoint is read again. The constructor assigns Pending, so
 * a new step reports Pending until Update is called.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Plugin.Base.Model;
using Dorvodor.Hds.Plugin.Dalnemex.Properties;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Dalnemex.Entities
{
    public class StepItem : IDisposable
    {
        #region > Variables

        private readonly IXvdsDatapoint datapoint;
        /// <summary>
        /// True once Status has been assigned. While it is true, the getter returns the stored
        /// status and does not read the datapoint.
        /// </summary>
        private bool overrideValue;
        private StepStatus status;
        #endregion


        #region > Constructors

        /// <summary>
        /// Leaves the datapoint and both lists null.
        /// </summary>
        internal StepItem()
        {
        }

        /// <summary>
        /// Used when the Vehicle gives us a step and we need to convert it into something
        /// manageable by the GUI
        /// </summary>
        /// <param name="datapoint">XVDS Datapoint</param>
        public StepItem(IXvdsDatapoint datapoint)
        {
            Status = StepStatus.Pending;
            this.datapoint = datapoint;
            Datapoint.UpdateAttributes(DatapointAttributes.Description);
            Datapoint.UpdateDescriptions();
            DisplayType = DisplayType.None;
            PreconditionValues = new List<ConditionalValueModel>();
            SupportDatapoints = new List<IXvdsDatapoint>();
        }
        #endregion

        #region > Properties

        /// <summary>
        /// In live mode, the getter refreshes the value map and casts the integer value to
        /// StepStatus without a range check. A value that does not parse gives Pending. For
        /// example, a value of "3" returns (StepStatus)3.
        /// </summary>
        public StepStatus Status
        {
            get
            {
                if (!overrideValue)
                {
                    Datapoint.UpdateAttributes(DatapointAttributes.Value);

                    int iVal;
                    if (Int32.TryParse(Datapoint.Value, out iVal))
                    {
                        return (StepStatus)iVal;
                    }
                }

                return overrideValue ? status : StepStatus.Pending;
            }
            set
            {
                overrideValue = true;
                status = value;
            }
        }

        public IXvdsDatapoint Datapoint
        {
            get
            {
                return datapoint;
            }
        }

        public DisplayType DisplayType { get; set; }

        /// <summary>
        /// A test item may have preconditions based on other datapoints.  As such we need to check for
        /// the precondition datapoint (with the terminated TriggerType as well)
        /// </summary>
        public List<ConditionalValueModel> PreconditionValues { get; set; }

        /// <summary>
        /// Additional datapoints associated with this test step
        /// </summary>
        public List<IXvdsDatapoint> SupportDatapoints { get; set; }

        /// <summary>
        /// Pending and any value not listed here give an empty string, and each call reads Status
        /// again.
        /// </summary>
        public string StatusString
        {
            get
            {
                switch (Status)
                {
                    case StepStatus.Alert:
                        return Resources.Alert;

                    case StepStatus.Start:
                        return Resources.Starting;

                    case StepStatus.Running:
                        return Resources.Running;

                    case StepStatus.Complete:
                        return Resources.Complete;

                    case StepStatus.Failure:
                        return Resources.Failed;

                    default:
                        return String.Empty;
                }
            }
        }
        #endregion

        #region > Overrides

        public override string ToString()
        {
            return Datapoint.LongDescription;
        }

        #endregion

        #region > Methods

        /// <summary>
        /// Switches back to live mode, so the next Status read comes from the datapoint.
        /// </summary>
        public void Update()
        {
            overrideValue = false;
        }

        #endregion

        #region > IDisposable Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empties both lists but leaves the datapoint in place.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreconditionValues.Clear();
                SupportDatapoints.Clear();
            }
        }

        #endregion
    }
}
