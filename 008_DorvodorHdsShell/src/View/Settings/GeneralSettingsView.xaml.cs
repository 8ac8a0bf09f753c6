using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View.Settings
{
    /// <summary>
    /// General settings: start with Windows, units, unit number collection.
    /// </summary>
    public partial class GeneralSettingsView : UserControl
    {
        public GeneralSettingsView()
        {
            InitializeComponent();
        }
    }
}
