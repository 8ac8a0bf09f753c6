/*
 * Code-behind whose constructor only builds the view's XAML content.
 */
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
  public partial class StringCalibrationView
  {
    public StringCalibrationView()
    {
      InitializeComponent();
    }
  }
}
