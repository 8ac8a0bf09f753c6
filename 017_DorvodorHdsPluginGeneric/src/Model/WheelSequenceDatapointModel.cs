/*
 * Extends a datapoint model with a speed text and a wheel order for a sequence display.
 */
using Dorvodor.Hds.Common.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class WheelSequenceDatapointModel : DatapointModel
    {
        public WheelSequenceDatapointModel(IXvdsDatapoint datapoint)
            : base(datapoint)
        { }

        public string Speed
        {
            get
            {
                // N/A or NA in any letter case reads back as empty. The stored value itself is
                // unchanged.
                if (speed.ToUpper().Equals("N/A") || speed.ToUpper().Equals("NA"))
                {
                    return string.Empty;
                }
                return speed;
            }
            set => Set(ref speed, value);
        }
        public string Order
        {
            get => order;
            set
            {
                Set(ref order, value);
                // HasOrder becomes true on any assignment, even an empty or equal string, and
                // nothing here sets it back to false.
                HasOrder = true;
            }
        }

        public bool HasOrder { get; private set; }

        private string speed = string.Empty;
        private string order = string.Empty;
    }
}
