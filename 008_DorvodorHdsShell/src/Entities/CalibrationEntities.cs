using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
    public static partial class Constants
    {
        /// <summary>
        /// A calibration's programming state: changed and waiting, being written, or written.
        /// </summary>
        public enum CalibrationStates
        {
            Complete,
            Pending,
            Programming
        }
    }

    /// <summary>
    /// The calibration the user chose to change.
    /// </summary>
    public class ShowCalibrationEventArgs : EventArgs
    {
        public TestModel CalibrationModel { get; set; }
    }

    /// <summary>
    /// Several datapoints of a module handed to a datapoint handler at once.
    /// </summary>
    public class DatapointsArgs : DatapointReceivedEventArgs
    {
        public DatapointsArgs() : base(null)
        {
        }

        public IList<IXvdsDatapoint> Datapoints { get; set; }
    }

    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item.
        /// </summary>
        public static void OnEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
