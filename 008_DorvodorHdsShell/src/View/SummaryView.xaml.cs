using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    public partial class SummaryView : UserControl
    {
        public SummaryView()
        {
            InitializeComponent();
        }
    }
}
