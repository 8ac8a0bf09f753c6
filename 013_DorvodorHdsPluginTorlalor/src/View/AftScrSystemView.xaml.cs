/*
 * Code-behind for the view the PluginView attribute registers under FormId.TorlalorAFTSCRSystem;
 * its markup is empty.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torlalor.View
{
    /// <summary>
    /// AftScrSystemView.xaml
    /// </summary>
    [PluginView(FormId.TorlalorAFTSCRSystem)]
    public partial class AftScrSystemView : UserControl
    {
        /// <summary>
        /// Constructor of <see cref="AftScrSystemView"/>
        /// </summary>
        public AftScrSystemView()
        {
            // Loads the XAML for this control; it must run before the control is shown.
            InitializeComponent();            
        }
    }
}
