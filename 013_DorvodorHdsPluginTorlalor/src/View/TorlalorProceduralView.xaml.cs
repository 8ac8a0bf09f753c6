/*
 * Code-behind for the view the PluginView attribute registers under FormId.TorlalorProceduralView;
 * its markup is empty.
 */
using System.Windows.Controls;

using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Torlalor.View
{
    /// <summary>
    /// Interaction logic for TorlalorProceduralView.xaml
    /// </summary>
    [PluginView(FormId.TorlalorProceduralView)]
    public partial class TorlalorProceduralView : UserControl
    {
        /// <summary>
        /// Constructor of <see cref="TorlalorProceduralView"/>
        /// </summary>
        public TorlalorProceduralView()
        {
            // Loads the XAML for this control; it must run before the control is shown.
            InitializeComponent();
        }
    }
}
