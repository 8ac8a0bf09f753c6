/*
 * Transmission install and remove test screen, registered under
 * TORRONIX_TRANSMISSION_INSTALL_REMOVE_TEST, whose constructor only loads the layout declared in its
 * XAML.
 */
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for TorronixTransInstallRemoveTestView.xaml
    /// </summary>
    [PluginView(FormId.TORRONIX_TRANSMISSION_INSTALL_REMOVE_TEST)]
    public partial class TorronixTransInstallRemoveTestView
    {
        #region Public Methods

        public TorronixTransInstallRemoveTestView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
