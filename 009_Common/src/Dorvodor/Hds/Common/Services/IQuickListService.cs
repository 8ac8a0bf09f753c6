using System.Collections.ObjectModel;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common.Services
{
    /// <summary>
    /// Exposes methods for management of a Quick List within the HDS application.
    /// </summary>
    public interface IQuickListService
    {
        /// <summary>
        /// Gets the Quick List of data points
        /// </summary>
        ReadOnlyCollection<IXvdsDatapoint> QuickList { get; }

        /// <summary>
        /// Gets the Maximum number of datapoints in the quick list
        /// </summary>
        int MaxCount { get; }

        /// <summary>
        /// Gets the number of data points in the list
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets a value indicating whether the quick list is full
        /// </summary>
        bool IsFull { get; }

        /// <summary>
        /// Returns a boolean value indicating whether the data point is in the quick list.
        /// </summary>
        /// <param name="datapoint">The data point for the module</param>
        /// <returns>Whether the data point is in the quick list</returns>
        bool Contains(IXvdsDatapoint datapoint);
        
        /// <summary>
        /// Add a data point to the quick list
        /// </summary>
        /// <param name="datapoint">The data point for the module</param>
        /// <returns>Whether the datapoint was added</returns>
        bool Add(IXvdsDatapoint datapoint);
        
        /// <summary>
        /// Removes a data point from the quick list
        /// </summary>
        /// <param name="datapoint">The data point for the module</param>
        void Remove(IXvdsDatapoint datapoint);
        
        /// <summary>
        /// Clears the quick list.
        /// </summary>
        void Clear();
    }
}
