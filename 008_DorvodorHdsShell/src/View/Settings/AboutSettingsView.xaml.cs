using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Settings
{
    /// <summary>
    /// About: version, update check, licence details, release and renewal.
    /// </summary>
    public partial class AboutSettingsView : UserControl
    {
        public AboutSettingsView()
        {
            InitializeComponent();
        }
    }
}
