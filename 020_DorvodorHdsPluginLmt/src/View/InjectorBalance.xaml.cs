/*
 * Code-behind for the injector balance screen, tagged with its form id; it only loads its markup.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    /// <summary>
    /// Interaction logic for InjectorBalance.xaml.
    /// </summary>
    [PluginView(FormId.FormLmtInjectorBalance)]
    public partial class InjectorBalance : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InjectorBalance"/> class.
        /// </summary>
        public InjectorBalance()
        {
            // Creates the controls and bindings declared in the XAML.
            this.InitializeComponent();
        }
    }
}
