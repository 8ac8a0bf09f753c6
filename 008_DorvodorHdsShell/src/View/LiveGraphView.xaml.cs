using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The channels of the live graph, read while shown.
    /// </summary>
    public partial class LiveGraphView : UserControl
    {
        public LiveGraphView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as LiveGraphViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as LiveGraphViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
