using System.Collections.ObjectModel;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// A titled group of recorded datapoints offered for graphing.
    /// </summary>
    public class DatapointsAvailableModel
    {
        public string Title { get; set; }

        public ObservableCollection<DatapointModel> Datapoints { get; set; }
    }
}
