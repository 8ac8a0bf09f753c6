/*
 * Holds two read-only lists of cloud VIN search results.
 */
using System.Collections.Generic;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
    public class VinSearchResultsAggregator
    {
        private readonly List<VinSearchResult> _vinSearchResults1;
        private readonly List<VinSearchResult> _vinSearchResults2;
    }
}
