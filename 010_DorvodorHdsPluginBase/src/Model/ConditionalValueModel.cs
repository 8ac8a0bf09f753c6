using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Xvds;
using System;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Base.Model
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
        private string maximumValue;
        private double maximumValueDouble;
        private bool desiredIsNumber;
        private TriggerType triggerType;

        /// <summary>
        /// Constructs a model from the specified datapoint, comparison type, and desired value.
        /// </summary>
        /// <param name="datapoint">The datapoint to check</param>
        /// <param name="triggerType">What way to check for a match</param>
        /// <param name="desiredValue">What value to check against</param>
        /// <param name="maximumValue">Upper end of an InRange check; when null the range is the desired value alone</param>
        public ConditionalValueModel(IXvdsDatapoint datapoint, TriggerType triggerType, string desiredValue, string maximumValue = null)
        {
            Datapoint = datapoint;
            datapoint.UpdateDescriptions();
            datapoint.UpdateAttributes(DatapointAttributes.Value);
            datapointDescription = datapoint.LongDescription;
            this.triggerType = triggerType;

            this.maximumValue = maximumValue ?? desiredValue;
            desiredIsNumber = double.TryParse(desiredValue, out desiredValueDouble) & double.TryParse(this.maximumValue, out maximumValueDouble);
            if ((triggerType == TriggerType.Maximum || triggerType == TriggerType.Minimum || triggerType == TriggerType.InRange)
                && desiredIsNumber == false)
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
                    datapointDescription, Datapoint.ValueWithUnit, GetTriggerTypeString(),
                    triggerType == TriggerType.InRange ? desiredValue + " and " + maximumValue : desiredValue, Datapoint.Units);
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
        /// Takes in a condition on the same datapoint: a minimum and a maximum make one InRange
        /// check, and a condition of the same kind replaces this one's value. Returns false when
        /// the other condition is about something else, so the caller keeps both.
        /// </summary>
        public bool Update(ConditionalValueModel other)
        {
            if (other.Datapoint.Id != Datapoint.Id)
            {
                return false;
            }

            if (other.triggerType == triggerType)
            {
                desiredIsNumber = other.desiredIsNumber;
                desiredValue = other.desiredValue;
                desiredValueDouble = other.desiredValueDouble;
                maximumValue = other.maximumValue;
                maximumValueDouble = other.maximumValueDouble;
            }
            else if (triggerType == TriggerType.Minimum && other.triggerType == TriggerType.Maximum)
            {
                triggerType = TriggerType.InRange;
                maximumValue = other.desiredValue;
                maximumValueDouble = other.desiredValueDouble;
            }
            else if (triggerType == TriggerType.Maximum && other.triggerType == TriggerType.Minimum)
            {
                triggerType = TriggerType.InRange;
                maximumValue = desiredValue;
                maximumValueDouble = desiredValueDouble;
                desiredValue = other.desiredValue;
                desiredValueDouble = other.desiredValueDouble;
            }
            else
            {
                return false;
            }

            UpdateDatapoint(Datapoint);
            return true;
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
            if (triggerType == TriggerType.InRange)
            {
                return double.TryParse(datapoint.Value, out dpValue) && dpValue >= desiredValueDouble && dpValue <= maximumValueDouble;
            }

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
                if (desiredIsNumber && double.TryParse(datapoint.Value, out dpValue))
                {
                    return (triggerType == TriggerType.Equal) ? (dpValue == desiredValueDouble) : (dpValue != desiredValueDouble);
                }
                else
                {
                    // "On | Active | True" accepts any one of the listed texts.
                    bool matched = desiredValue.Split('|').Any(text => text.Trim() == datapoint.Value);
                    return (triggerType == TriggerType.Equal) ? matched : !matched;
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
                case TriggerType.InRange:
                {
                    return "between";
                }
                default:
                {
                    throw new ArgumentException("Trigger Type of ConditionalValueModel is invalid.");
                }
            }
        }
    }
}
