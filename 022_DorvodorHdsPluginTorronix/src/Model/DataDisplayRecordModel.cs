/*
 * Groups six datapoints for one displayed parameter: the parameter itself plus its occurrence
 * count, value, last value, duration and total time, which the Resources class labels (for
 * example, LifetimeValue reads as "Last Value"). The record is fixed once built and raises no
 * change notifications, so a changed row needs a new instance.
 */
namespace Dorvodor.Hds.Plugin.Torronix.Model
{
    using global::Dorvodor.Hds.Common.Models;

    /// <summary>
    /// The data display record model.
    /// </summary>
    public class DataDisplayRecordModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataDisplayRecordModel"/> class.
        /// </summary>
        /// <param name="parameter"> The parameter. </param>
        /// <param name="occurrenceCount"> The occurrence count. </param>
        /// <param name="value"> The value. </param>
        /// <param name="lifetimeValue"> The lifetime value. </param>
        /// <param name="duration"> The duration. </param>
        /// <param name="totalTime"> The total time. </param>
        public DataDisplayRecordModel(DatapointModel parameter, DatapointModel occurrenceCount, DatapointModel value, DatapointModel lifetimeValue, DatapointModel duration, DatapointModel totalTime)
        {
            // Arguments are stored as given with no null checks, so a null argument gives a null
            // property.
            this.Parameter = parameter;
            this.OccurrenceCount = occurrenceCount;
            this.Value = value;
            this.LifetimeValue = lifetimeValue;
            this.Duration = duration;
            this.TotalTime = totalTime;
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        public DatapointModel Parameter { get; }

        /// <summary>
        /// Gets the occurrence count.
        /// </summary>
        public DatapointModel OccurrenceCount { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public DatapointModel Value { get; }

        /// <summary>
        /// Gets the lifetime value.
        /// </summary>
        public DatapointModel LifetimeValue { get; }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        public DatapointModel Duration { get; }

        /// <summary>
        /// Gets the total time.
        /// </summary>
        public DatapointModel TotalTime { get; }
    }
}
