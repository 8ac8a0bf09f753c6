/*
 * Code-behind for the fuel injector reset screen. The PluginView attribute ties it to its form id,
 * and the constructor only loads the XAML layout.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.View;
using System.Windows.Controls;


namespace Dorvodor.Hds.Plugin.Torlalor.View
{
    /// <summary>
    /// Interaction logic for FuelInjectorResetView.xaml
    /// </summary>
    [PluginView(FormId.Fuel_injector_reset)]
    public partial class FuelInjectorResetView : UserControl
    {
        public FuelInjectorResetView()
        {
            InitializeComponent();
        }
    }
}
