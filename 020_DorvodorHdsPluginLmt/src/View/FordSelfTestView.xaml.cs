/*
 * Code-behind for the self-test and checkout screen, tagged with its form id; it only loads its
 * markup.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    /// <summary>
    /// Interaction logic for FordSelfTestView.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtFordTestAndCheckout)]
    public partial class FordSelfTestView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FordSelfTestView"/> class.
        /// </summary>
        public FordSelfTestView()
        {
            // Creates the controls and bindings declared in the XAML.
            this.InitializeComponent();
        }
    }
}
