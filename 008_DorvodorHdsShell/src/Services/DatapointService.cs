/*
 * Keeps two sets of datapoint subscriptions on the modules: the datapoints shown on screen and
 * those being recorded. When one set releases a datapoint that the other still holds, the
 * datapoint stays subscribed. Requests are grouped by module, so each module gets one subscribe or
 * unsubscribe call per batch.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service that holds selected datapoints
    /// </summary>
    internal class DatapointService : IDatapointService
    {
        private List<IXvdsDatapoint> _fastReadDatapoints;
        private List<IXvdsDatapoint> _selectedDatapoints = new List<IXvdsDatapoint>();

        private List<IXvdsDatapoint> _recordingDatapoints = new List<IXvdsDatapoint>();

        /// <summary>
        /// The datapoints subscribed for display, which a recording takes when given none.
        /// </summary>
        public IList<IXvdsDatapoint> Datapoints => _selectedDatapoints.ToList();

        public void SubscribeRecordingDatapoints(IList<IXvdsDatapoint> datapoints)
        {
            // The previous recording set is released first, so a datapoint left out of the new
            // recording is unsubscribed unless it is on screen.
            UnsubscribeRecordingDatapoints();
            _recordingDatapoints = datapoints.ToList();
            foreach (var group in _recordingDatapoints.GroupBy(d => d.Module))
            {
                group.Key.SubscribeDatapoints(group.ToList(), true);
            }
        }

        /// <summary>
        /// Leaves subscribed what is also shown on screen.
        /// </summary>
        public void UnsubscribeRecordingDatapoints()
        {
            // Except removes the on-screen datapoints, so they keep their subscription after the
            // recording ends.
            foreach (var group in _recordingDatapoints.Except(_selectedDatapoints).GroupBy(d => d.Module))
            {
                group.Key.UnsubscribeDatapoints(group.ToList());
            }

            _recordingDatapoints.Clear();
        }

        public void SubscribeDatapoint(IXvdsDatapoint datapoint)
        {
            SubscribeDatapoints(datapoint.Module, new[] { datapoint });
        }

        public void UnsubscribeDatapoint(IXvdsDatapoint datapoint)
        {
            UnsubscribeDatapoints(datapoint.Module, new[] { datapoint });
        }

        public void SubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints)
        {
            // Datapoints already on screen are skipped, and when nothing remains the module is not
            // called.
            var added = datapoints.Where(d => !_selectedDatapoints.Contains(d)).ToList();
            _selectedDatapoints.AddRange(added);
            if (added.Count > 0)
            {
                module.SubscribeDatapoints(added, true);
            }
        }

        public void UnsubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints)
        {
            // Remove runs for every datapoint, so each one leaves the screen list. The module
            // unsubscribes only those that were on screen and are not being recorded.
            var removed = datapoints.Where(d => _selectedDatapoints.Remove(d) && !_recordingDatapoints.Contains(d)).ToList();
            if (removed.Count > 0)
            {
                module.UnsubscribeDatapoints(removed);
            }
        }

        public void UnsubscribeDatapoints(IXvdsModule module)
        {
            // ToList takes a copy first, because the overload it calls removes items from
            // _selectedDatapoints.
            UnsubscribeDatapoints(module, _selectedDatapoints.Where(d => d.Module == module).ToList());
        }
    }
}
