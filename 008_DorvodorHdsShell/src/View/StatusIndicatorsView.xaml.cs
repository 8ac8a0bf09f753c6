using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The status indicators of the connected modules, read while shown.
    /// </summary>
    public partial class StatusIndicatorsView : UserControl
    {
        public StatusIndicatorsView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as StatusIndicatorsViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as StatusIndicatorsViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
