using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Settings
{
    /// <summary>
    /// Troubleshoot settings: vehicle scan logging.
    /// </summary>
    public partial class TroubleshootSettingsView : UserControl
    {
        public TroubleshootSettingsView()
        {
            InitializeComponent();
        }
    }
}
