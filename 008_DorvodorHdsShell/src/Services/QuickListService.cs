using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The user's quick list of datapoints, up to MaxCount.
    /// </summary>
    internal class QuickListService : IQuickListService
    {
        private readonly List<IXvdsDatapoint> quickList = new List<IXvdsDatapoint>();

        public ReadOnlyCollection<IXvdsDatapoint> QuickList => quickList.AsReadOnly();

        public int MaxCount => 20;

        public int Count => quickList.Count;

        public bool IsFull => Count >= MaxCount;

        public bool Contains(IXvdsDatapoint datapoint) => quickList.Contains(datapoint);

        public bool Add(IXvdsDatapoint datapoint)
        {
            if (IsFull || Contains(datapoint))
            {
                return false;
            }

            quickList.Add(datapoint);
            return true;
        }

        public void Remove(IXvdsDatapoint datapoint) => quickList.Remove(datapoint);

        public void Clear() => quickList.Clear();
    }
}
