/*
 * A WPF user control tagged with FormId.SimpleTest, with no logic beyond the attribute and loading
 * its layout.
 */
#pragma warning disable CS1591

namespace Dorvodor.Hds.Plugin.Dalnemex.View {
    using Dorvodor.Hds.Plugin.Base.Entities;
    
    
    /// <summary>
    /// Interaction logic for SimpleTestView
    /// </summary>
    [PluginView(FormId.SimpleTest)]
    public partial class SimpleTestView : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// SimpleTestView Constructor
        /// </summary>
        public SimpleTestView() {
            // Builds the visual tree from the XAML layout before anything else in the constructor
            // could use it.
            this.InitializeComponent();
        }
    }
}
