/*
 * Procedural test screen registered under TORRONIX_PROCEDURAL_TEST; the constructor loads the XAML
 * layout and sets no DataContext here.
 */
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for TorronixProceduralTest.xaml
    /// </summary>
    [PluginView(FormId.TORRONIX_PROCEDURAL_TEST)]
    public partial class TorronixProceduralTest
    {
        #region Public Methods

        public TorronixProceduralTest()
        {
            InitializeComponent();
        }

        #endregion
    }
}
