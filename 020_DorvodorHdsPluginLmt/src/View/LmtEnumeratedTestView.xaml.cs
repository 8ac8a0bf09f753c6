/*
 * Code-behind for the enumerated in-vehicle test screen, registered under its form id; it holds no
 * logic beyond loading markup.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    /// <summary>
    /// Interaction logic for LmtEnumeratedTestView.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtEnumeratedTestInVehicle)]
    public partial class LmtEnumeratedTestView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LmtEnumeratedTestView"/> class.
        /// </summary>
        public LmtEnumeratedTestView()
        {
            // Creates the controls and bindings declared in the XAML.
            this.InitializeComponent();
        }
    }
}
