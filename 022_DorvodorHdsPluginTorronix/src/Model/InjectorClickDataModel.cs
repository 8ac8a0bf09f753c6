/*
 * Observable row for an injector click test: a description plus datapoints for injector status,
 * spill valve status and needle control valve status. Each datapoint setter raises PropertyChanged
 * for its own property name, while Description is a plain auto-property with no notification.
 */
namespace Dorvodor.Hds.Plugin.Torronix.Model
{
    using GalaSoft.MvvmLight;
    using global::Dorvodor.Hds.Common.Models;

    /// <summary>
    /// The injector click data model.
    /// </summary>
    public class InjectorClickDataModel : ObservableObject
    {
        private DatapointModel injectorStatus;
        /// <summary>
        /// Backs SpillValveStatus; the name passed to Set is the property name, not the field name,
        /// so bindings to SpillValveStatus are updated.
        /// </summary>
        private DatapointModel spillValve;
        private DatapointModel needleControlValve;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the injector status.
        /// </summary>
        public DatapointModel InjectorStatus
        {
            get
            {
                return injectorStatus;
            }

            set
            {
                Set(ref injectorStatus, value, "InjectorStatus");
            }
        }

        /// <summary>
        /// Gets or sets the spill valve.
        /// </summary>
        public DatapointModel SpillValveStatus
        {
            get
            {
                return spillValve;
            }

            set
            {
                Set(ref spillValve, value, "SpillValveStatus");
            }
        }

        /// <summary>
        /// Gets or sets the needle control valve.
        /// </summary>
        public DatapointModel NeedleControlValve
        {
            get
            {
                return needleControlValve;
            }

            set
            {
                Set(ref needleControlValve, value, "NeedleControlValve");
            }
        }
    }
}
