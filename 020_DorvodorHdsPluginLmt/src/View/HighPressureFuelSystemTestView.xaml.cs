/*
 * Code-behind for the fuel system leak test screen, whose class name and form id differ; it only
 * loads its markup.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    /// <summary>
    /// Interaction logic for HighPressureFuelSystemTestView.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtLeakageTestInVehicle)]
    public partial class HighPressureFuelSystemTestView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HighPressureFuelSystemTestView"/> class.
        /// </summary>
        public HighPressureFuelSystemTestView()
        {
            // Creates the controls and bindings declared in the XAML.
            this.InitializeComponent();
        }
    }
}
