/*
 * Code-behind that only loads the relative compression XAML; the PluginView attribute binds it to
 * its form id.
 */
using Dorvodor.Hds.Plugin.Base.Entities;


namespace Dorvodor.Hds.Plugin.Mbe.View
{
    /// <summary>
    /// Interaction logic for RelativeCompressionView.xaml
    /// </summary>
    [PluginView( FormId.RelativeCompression )]
    public partial class RelativeCompressionView
    {
        #region Constructors

        public RelativeCompressionView()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
