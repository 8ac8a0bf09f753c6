/*
 * Holds an integer range for a setup value: minimum, maximum, step size and default, plus the
 * label and units shown with it. The parameterless constructor gives a range of 0 to 100 with step
 * 1, default 0 and empty text. The full constructor stores its arguments as given.
 */
namespace Dorvodor.Hds.Plugin.Dalnemex.Entities
{
    /// <summary>
    /// Simple class to hold the numeric selection range
    /// </summary>
    public class NumericSelectionValue
    {
        #region > Constructor
        public NumericSelectionValue()
        {
            Initialize();
        }

        /// <summary>
        /// Does no checks, so a minimum above the maximum, a step of zero or a default outside the
        /// range is stored as is.
        /// </summary>
        public NumericSelectionValue(int minimum, int maximum, int defaultValue, int step, string label, string units)
        {
            Minimum = minimum;
            Maximum = maximum;
            Step = step;
            Default = defaultValue;
            Label = label;
            Units = units;
        }

        #endregion

        #region > Properties

        /// <summary>
        /// Gets or sets the minimum value for the range.
        /// </summary>
        /// <value>The minimum value.</value>
        public int Minimum
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum value for the range to allow.
        /// </summary>
        /// <value>The maximum value.</value>
        public int Maximum
        {
            get;
            set;
        }

        /// <summary>
        /// The granularity of change between the minimum and maximum values.  This
        /// can be used to specify things like (1,100,10) resulting in only 10, 20, 30, etc... to be valid settings.
        /// </summary>
        /// <value>The step.</value>
        public int Step
        {
            get;
            set;
        }

        /// <summary>
        /// Default is used when presenting the initial start screen value for the selection.
        /// </summary>
        /// <value>The default value.</value>
        public int Default
        {
            get;
            set;
        }

        /// <summary>
        /// Used in the result of any calculations based on this test.
        /// </summary>
        /// <value>The units.</value>
        public string Units
        {
            get;
            set;
        }

        /// <summary>
        /// Used in the Label of the Setup Screen to display the range to the customer
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get;
            set;
        }

        #endregion

        #region > Methods

        /// <summary>
        /// Sets the defaults used by the parameterless constructor, with the strings set to empty
        /// rather than null.
        /// </summary>
        private void Initialize()
        {
            Minimum = 0;
            Maximum = 100;
            Step = 1;
            Default = 0;
            Units = string.Empty;
            Label = string.Empty;
        }

        #endregion
    }
}
