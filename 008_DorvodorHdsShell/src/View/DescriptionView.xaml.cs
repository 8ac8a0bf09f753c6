namespace Dorvodor.Hds.Shell.View
{
  /// <summary>
  /// A fault information page: the repair content of the selected component in a browser, printable.
  /// </summary>
  public partial class DescriptionView : System.Windows.Controls.UserControl
  {
    public DescriptionView()
    {
      InitializeComponent();
    }

    private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
      (DataContext as Dorvodor.Hds.Shell.ViewModel.FaultBaseViewModel)?.ViewActivatedCommand.Execute(null);
    }

    private void OnPrint(object sender, System.Windows.RoutedEventArgs e)
    {
      Browser.InvokeScript("execScript", "window.print()", "JavaScript");
    }
  }
}
