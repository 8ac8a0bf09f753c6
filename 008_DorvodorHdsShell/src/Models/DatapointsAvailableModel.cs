using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// A titled group of recorded datapoints offered for graphing.
    /// </summary>
    public class DatapointsAvailableModel
    {
        public string Title { get; set; }

        public ObservableCollection<PlaybackDatapointModel> Datapoints { get; set; }
    }
}
