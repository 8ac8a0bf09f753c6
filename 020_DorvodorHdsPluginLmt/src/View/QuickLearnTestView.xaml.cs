/*
 * Code-behind for the quick-learn test screen, tagged with its form id; it only loads its markup.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    /// <summary>
    /// Interaction logic for QuickLearnTestView.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtQuickLearnTest)]
    public partial class QuickLearnTestView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuickLearnTestView"/> class.
        /// </summary>
        public QuickLearnTestView()
        {
            // Creates the controls and bindings declared in the XAML.
            this.InitializeComponent();
        }
    }
}
