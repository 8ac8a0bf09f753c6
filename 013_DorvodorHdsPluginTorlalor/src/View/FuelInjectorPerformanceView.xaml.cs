/*
 * Code-behind for the view the PluginView attribute registers under
 * FormId.TorlalorFuelInjectorPerformance; its markup is empty.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torlalor.View
{
    /// <summary>
    /// FuelInjectorPerformanceView.xaml 
    /// </summary>
    [PluginView(FormId.TorlalorFuelInjectorPerformance)]
    public partial class FuelInjectorPerformanceView : UserControl
    {
        /// <summary>
        /// Constructor of <see cref="FuelInjectorPerformanceView"/>
        /// </summary>
        public FuelInjectorPerformanceView()
        {
            // Loads the XAML for this control; it must run before the control is shown.
            InitializeComponent();
        }
    }
}
