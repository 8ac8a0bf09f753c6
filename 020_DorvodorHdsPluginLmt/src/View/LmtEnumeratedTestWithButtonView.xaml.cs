/*
 * Code-behind for the enumerated in-vehicle test screen variant that has a button, registered
 * under its own form id; its code only loads markup.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    /// <summary>
    /// Interaction logic for LmtEnumeratedTestWithButtonView.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtEnumeratedTestWithButtonInVehicle)]
    public partial class LmtEnumeratedTestWithButtonView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LmtEnumeratedTestWithButtonView"/> class.
        /// </summary>
        public LmtEnumeratedTestWithButtonView()
        {
            // Creates the controls and bindings declared in the XAML.
            this.InitializeComponent();
        }
    }
}
