using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common.Services
{
    /// <summary>
    /// Exposes methods for management of subscriptions to state data within the Real Time Data services.
    /// </summary>
    public interface IDatapointService
    {
        /// <summary>
        /// Subscribes to a single set or Real Time Datapoints.
        /// </summary>
        /// <param name="datapoints"> The collection for desired real time data items.</param>
        void SubscribeRecordingDatapoints(IList<IXvdsDatapoint> datapoints);

        /// <summary>
        /// Unsubscribes the recording datapoints.
        /// </summary>
        void UnsubscribeRecordingDatapoints();
        
        /// <summary>
        /// Subscribes to a single datapoint.
        /// </summary>
        /// <param name="datapoint">The datapoint for the module</param>
        void SubscribeDatapoint(IXvdsDatapoint datapoint);

        /// <summary>
        /// Unsubscribes to a single datapoint.
        /// </summary>
        /// <param name="datapoint">The datapoint for the module</param>
        void UnsubscribeDatapoint(IXvdsDatapoint datapoint);

        /// <summary>
        /// Subscribes to a collection of Real Time Datapoints.
        /// </summary>
        /// <remarks>
        /// These points are updated on the HDSFastRealTimeDataPointTimer. They should only be
        /// points that are required in the update to the UI.
        /// </remarks>
        /// <param name="module">The module in use by the calling plugin.</param>
        /// <param name="datapoints">The collection for desired real time data items.</param>
        void SubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints);

        /// <summary>
        /// Unsubscribes to a collection range of Datapoints.
        /// </summary>
        /// <remarks>
        /// This will remove the datapoints given in the list only. Any other subscribed datapoints by this module 
        /// will remain.
        /// </remarks>
        /// <param name="module">The module in use by the calling plugin.</param>
        /// <param name="datapoints">The collection for desired real time data items.</param>
        void UnsubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints);

        /// <summary>
        /// Unsubscribes ALL datapoints for this module.
        /// </summary>
        /// <param name="module">The module in use by the calling plugin.</param>
        void UnsubscribeDatapoints(IXvdsModule module);

        /// <summary>
        /// The datapoints subscribed for display.
        /// </summary>
        IList<IXvdsDatapoint> Datapoints { get; }
    }
}
