/*
 * Data display screen registered under TORRONIX_DATA_DISPLAY, whose constructor only loads the layout
 * declared in its XAML.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for DataDisplayView.xaml
    /// </summary>
    [PluginView(FormId.TORRONIX_DATA_DISPLAY)]
    public partial class DataDisplayView
    {
        #region Public Methods

        public DataDisplayView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
