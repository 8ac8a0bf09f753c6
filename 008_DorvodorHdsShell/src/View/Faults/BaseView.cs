using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Faults
{
    /// <summary>
    /// The data a fault information view shows: its title and its HTML page.
    /// </summary>
    public class FaultMenuItem
    {
        public string Title { get; set; }

        public string HTML { get; set; }
    }

    /// <summary>
    /// Base of the fault information views: the fault menu item they show.
    /// </summary>
    public class BaseView : UserControl
    {
        public FaultMenuItem SelectedFault { get; set; }
    }
}
