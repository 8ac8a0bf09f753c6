/*
 * Same pattern under FormId.Selection: a WPF user control whose constructor only loads its XAML
 * layout.
 */
#pragma warning disable CS1591

namespace Dorvodor.Hds.Plugin.Dalnemex.View {
    using Dorvodor.Hds.Plugin.Base.Entities;
    
    
    /// <summary>
    /// Interaction logic for SelectionView
    /// </summary>
    [PluginView(FormId.Selection)]
    public partial class SelectionView : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// SelectionView Constructor
        /// </summary>
        public SelectionView() {
            // Without this call the control shows nothing and its XAML-named fields stay null.
            this.InitializeComponent();
        }
    }
}
