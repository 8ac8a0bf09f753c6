/*
 * Test screen registered under FORM_VOL_TEST_APPLY_TEST; constructing it only loads the XAML
 * layout and sets no DataContext of its own.
 */
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for TorronixVgtTests.xaml
    /// </summary>
    [PluginView(FormId.FORM_VOL_TEST_APPLY_TEST)]
    public partial class TorronixVgtTests
    {
        #region Public Methods

        public TorronixVgtTests()
        {
            InitializeComponent();
        }

        #endregion
    }
}
