/*
 * Monitor test screen: a WPF user control registered with the plugin under TORRONIX_INSTIOSPECTION,
 * whose constructor only loads its XAML layout.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for MonitorTestView.xaml
    /// </summary>
    [PluginView(FormId.TORRONIX_INSTIOSPECTION)]
    public partial class MonitorTestView : UserControl
    {

        #region Public Methods

        public MonitorTestView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
