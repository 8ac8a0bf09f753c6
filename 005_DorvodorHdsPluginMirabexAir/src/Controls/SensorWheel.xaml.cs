/*
 * Code-behind for the wheel control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.MirabexAir.Controls
{
  public partial class SensorWheel : UserControl
  {
    public SensorWheel()
    {
      this.InitializeComponent();
    }
  }
}
