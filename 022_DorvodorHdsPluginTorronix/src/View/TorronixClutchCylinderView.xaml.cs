/*
 * Clutch cylinder stroke test screen, registered under TORRONIX_CLUTCH_CYLINDER_STROKE_TEST;
 * construction only loads the XAML layout and adds no behaviour of its own.
 */
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for TorronixClutchCylinderView.xaml
    /// </summary>
    [PluginView(FormId.TORRONIX_CLUTCH_CYLINDER_STROKE_TEST)]
    public partial class TorronixClutchCylinderView
    {
        #region Public Methods

        public TorronixClutchCylinderView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
