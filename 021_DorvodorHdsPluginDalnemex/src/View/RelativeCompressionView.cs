/*
 * A WPF user control tagged with FormId.DalnemexRelativeCompressionTest through PluginView, with CS1591, the
 * missing-XML-documentation warning, silenced for the whole file.
 */
#pragma warning disable CS1591

namespace Dorvodor.Hds.Plugin.Dalnemex.View {
    using Dorvodor.Hds.Plugin.Base.Entities;
    
    
    /// <summary>
    /// Interaction logic for RelativeCompressionView
    /// </summary>
    [PluginView(FormId.DalnemexRelativeCompressionTest)]
    public partial class RelativeCompressionView : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// RelativeCompressionView Constructor
        /// </summary>
        public RelativeCompressionView() {
            // Loads the XAML layout, and must come before any code touches named elements, which
            // stay null until then.
            this.InitializeComponent();
        }
    }
}
