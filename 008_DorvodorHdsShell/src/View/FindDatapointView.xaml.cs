using System.Windows;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// Finds a datapoint on the live data page by its text.
    /// </summary>
    public partial class FindDatapointView : Window
    {
        public FindDatapointView()
        {
            InitializeComponent();
        }
    }
}
