/*
 * Code-behind for the live particulate filter regeneration diagram screen, tagged with its form id
 * by the PluginView attribute; it holds no logic beyond loading its markup.
 */
#region Using

using System.Windows.Controls;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;

    /// <summary>
    /// Interaction logic for LmtVisualDpfRegenerationView.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtVDPFRegenerationViewRgnData)]
    public partial class LmtVisualDpfRegenerationView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LmtVisualDpfRegenerationView"/> class.
        /// </summary>
        public LmtVisualDpfRegenerationView()
        {
            // Builds the element tree declared in the XAML; without this call the control would
            // show nothing.
            this.InitializeComponent();
        }
    }
}
