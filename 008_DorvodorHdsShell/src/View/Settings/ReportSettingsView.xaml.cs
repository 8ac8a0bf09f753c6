using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Settings
{
    /// <summary>
    /// Report settings: the company details printed on reports.
    /// </summary>
    public partial class ReportSettingsView : UserControl
    {
        public ReportSettingsView()
        {
            InitializeComponent();
        }
    }
}
