using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Caterpillar
{
    /// <summary>
    /// The vehicle module the Caterpillar screens talk to: the plugin sets Current before it builds a screen.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Positions of the timing test's datapoints, in the order the Start message lists them.
        /// </summary>
        public enum TimingDatapointIndex
        {
            EngineSpeedVdsid,
            SliderVdsid,
            ProgressVdsid
        }

        public static IXvdsModule Current { get; set; }

        public static IList<IXvdsDatapoint> SubscribedDatapoints => Current.SubscribedDatapoints;

        public static event DatapointReceivedEventHandler DatapointReceived
        {
            add { Current.DatapointReceived += value; }
            remove { Current.DatapointReceived -= value; }
        }

        public static IXvdsDatapoint CreateDatapoint(uint id) => Current.CreateDatapoint(id);

        public static IXvdsDatapoint GetDatapoint(Udi udi) => Current.GetDatapoint(udi);

        public static bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints) => Current.SubscribeDatapoints(datapoints);

        public static bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints) => Current.UnsubscribeDatapoints(datapoints);
    }
}
