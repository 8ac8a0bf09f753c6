using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The activity log of one vehicle history session.
    /// </summary>
    public partial class ActivityLogView : UserControl
    {
        public ActivityLogView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as ActivityLogViewModel)?.ViewActivatedCommand.Execute(null);
        }
    }
}
