using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugins.Lmt.Entities;
using Dorvodor.Xvds;
using System;

namespace Dorvodor.Hds.Plugins.Lmt.Model
{
    /// <summary>
    /// Class to manage the display of each datapoint monitored during the condition 
    /// initial checks
    /// </summary>
    public class ConditionalValueModel : ObservableObject
    {
        private string datapointDescription;
        private string desiredValue;
        private double desiredValueDouble;
        private TriggerType triggerType;

        /// <summary>
        /// Constructs a model from the specified datapoint, comparison type, and desired value.
        /// </summary>
        /// <param name="datapoint">The datapoint to check</param>
        /// <param name="triggerType">What way to check for a match</param>
        /// <param name="desiredValue">What value to check against</param>
        public ConditionalValueModel(IXvdsDatapoint datapoint, TriggerType triggerType, string desiredValue)
        {
            Datapoint = datapoint;
            datapoint.UpdateDescriptions();
            datapoint.UpdateAttributes(DatapointAttributes.Value);
            datapointDescription = datapoint.LongDescription;
            this.triggerType = triggerType;

            if ((triggerType == TriggerType.Maximum || triggerType == TriggerType.Minimum)
                && (double.TryParse(desiredValue, out desiredValueDouble) == false))
            {
                throw new ArgumentException("CondiionalValueModel: desiredValue was not a double, but a min/max comparison was requested.");
            }

            this.desiredValue = desiredValue;
        }

        /// <summary>
        /// User-friendly version of the check rule
        /// </summary>
        public string Description
        {
            get
            {
                // "Wakeup is currently Active, expected value is Stopped".
                return String.Format("{0} is currently {1}, expected a value {2} {3} {4}",
                    datapointDescription, Datapoint.ValueWithUnit, GetTriggerTypeString(), desiredValue, Datapoint.Units);
            }
        }

        public bool IsInvalidValueAcceptable { get; set; }

        public IXvdsDatapoint Datapoint { get; private set; }

        public bool IsInRange { get; private set; }

        /// <summary>
        /// Updates the local datapoint backing field, then recalculates if we're in range with it.
        /// </summary>
        /// <param name="datapoint">New Datapoint</param>
        public void UpdateDatapoint(IXvdsDatapoint datapoint)
        {
            Datapoint = datapoint;
            IsInRange = CheckIsMatchedInternal(Datapoint);
            if (IsInRange == false)
            {
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Checks if the given datapoint currently matches the check rule, and returns the result.
        /// </summary>
        /// <returns>Whether the datapoint is inside the allowed check range</returns>
        private bool CheckIsMatchedInternal(IXvdsDatapoint datapoint)
        {
            if (datapoint.IsValidValue == false)
            {
                // Only matches if invalid values are acceptable
                return IsInvalidValueAcceptable;
            }

            double dpValue = 0;
            if (triggerType == TriggerType.Minimum || triggerType == TriggerType.Maximum)
            {
                if (double.TryParse(datapoint.Value, out dpValue) == false)
                {
                    return false;
                }
                else
                {
                    return (triggerType == TriggerType.Minimum) ? (dpValue >= desiredValueDouble) : (dpValue <= desiredValueDouble);
                }     
            }
            else
            {
                if (double.TryParse(datapoint.Value, out dpValue))
                {
                    return (triggerType == TriggerType.Equal) ? (dpValue == desiredValueDouble) : (dpValue != desiredValueDouble);
                }
                else
                {
                    return (triggerType == TriggerType.Equal) ? (datapoint.Value == desiredValue) : (datapoint.Value != desiredValue);
                }
            }
        }

        private string GetTriggerTypeString()
        {
            switch(triggerType)
            {
                case TriggerType.Equal:
                {
                    return "equal to";
                }
                case TriggerType.Maximum:
                {
                    return "less than";
                }
                case TriggerType.Minimum:
                {
                    return "greater than";
                }
                case TriggerType.NotEqual:
                {
                    return "not equal to";
                }
                default:
                {
                    throw new ArgumentException("Trigger Type of ConditionalValueModel is invalid.");
                }
            }
        }
    }
}
