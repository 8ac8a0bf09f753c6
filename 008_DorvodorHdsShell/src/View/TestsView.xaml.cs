using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The tests of the connected modules, and the view of the running test's plugin.
    /// </summary>
    public partial class TestsView : UserControl
    {
        public TestsView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as TestsViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as TestsViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
