/*
 * Sends a clicked diagram to the right display and handles zoom and print. OnShow first runs
 * ShowImageCommand, then opens a loaded locator in its own window, or SVG content in an SvgView
 * window. Other diagrams are shown inline as pictures in the zoom control. OnPrint prints
 * whichever inline surface is visible.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.ViewModel.Faults;

namespace Dorvodor.Hds.Shell.View
{
  /// <summary>
  /// The fault's diagrams: the lists by kind; a chosen diagram is shown zoomable (pictures) or in a browser (SVG), and printed.
  /// </summary>
  public partial class DiagramsView : UserControl
  {
    public DiagramsView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Read on each use, so it follows DataContext changes; it is null for any other context type.
    /// </summary>
    private DiagramsViewModel Vm => DataContext as DiagramsViewModel;

    private void OnLoaded(object sender, RoutedEventArgs e) => Vm?.ViewActivatedCommand.Execute(null);

    private void OnShow(object sender, RoutedEventArgs e)
    {
      // The clicked element's DataContext must be a DiagramModel, or the cast throws.
      var diagram = (DiagramModel)((FrameworkElement)sender).DataContext;
      Vm.ShowImageCommand.Execute(diagram);
      // A locator without image data falls through to the SVG and inline branches.
      if (diagram.DiagramType == Entities.DiagramType.Locator && diagram.DiagramImage != null)
      {
        var locator = new LocatorModel { LocatorName = diagram.DiagramName, Caption = diagram.ImageEntry.Caption, FaultDescription = diagram.FaultDescription, LocatorImage = diagram.DiagramImage, ImageEntry = diagram.ImageEntry, IsImageLoaded = true, DiagramType = diagram.DiagramType };
        // Setting Owner keeps the new window above this view's window and closes it along with
        // that window.
        new Faults.LocatorView(new ViewModel.LocatorViewModel { Locator = locator }) { Owner = Window.GetWindow(this) }.Show();
        return;
      }
      if (diagram.SvgBytes != null)
      {
        new Faults.SvgView(Vm.GetDiagramPages(diagram)) { Owner = Window.GetWindow(this) }.Show();
        return;
      }
      // Reached only when the diagram is neither a loaded locator nor SVG.
      Title.Text = diagram.DiagramName;
      Svg.Visibility = diagram.SvgBytes != null ? Visibility.Visible : Visibility.Collapsed;
      Zoom.Visibility = diagram.SvgBytes != null ? Visibility.Collapsed : Visibility.Visible;
      if (diagram.SvgBytes != null)
        Svg.NavigateToString("<html><head><meta http-equiv='X-UA-Compatible' content='IE=edge' /></head><body>" + Encoding.UTF8.GetString(diagram.SvgBytes) + "</body></html>");
      else if (diagram.DiagramImage is byte[] bytes)
      {
        var image = new BitmapImage();
        image.BeginInit();
        // OnLoad reads the whole stream during EndInit, so the image no longer needs the stream.
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = new MemoryStream(bytes);
        image.EndInit();
        Picture.Source = image;
      }
    }

    /// <summary>
    /// Each click multiplies by 1.25, capped at MaximumZoomFactor: 1.0 becomes 1.25, then 1.5625.
    /// </summary>
    private void OnZoomIn(object sender, RoutedEventArgs e) => Zoom.ZoomFactor = System.Math.Min(Zoom.MaximumZoomFactor, Zoom.ZoomFactor * 1.25);

    /// <summary>
    /// Divides by 1.25, the inverse of one zoom-in step, floored at MinimumZoomFactor.
    /// </summary>
    private void OnZoomOut(object sender, RoutedEventArgs e) => Zoom.ZoomFactor = System.Math.Max(Zoom.MinimumZoomFactor, Zoom.ZoomFactor / 1.25);

    private void OnReset(object sender, RoutedEventArgs e) => Zoom.ZoomFactor = 1;

    private void OnPrint(object sender, RoutedEventArgs e)
    {
      if (Svg.Visibility == Visibility.Visible)
        Svg.InvokeScript("execScript", "window.print()", "JavaScript");
      else
      {
        var dialog = new PrintDialog();
        if (dialog.ShowDialog() == true)
          dialog.PrintVisual(Picture, Title.Text);
      }
    }
  }
}
