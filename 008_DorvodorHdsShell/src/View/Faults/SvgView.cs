/*
 * Shows one or more diagram pages, either SVG or bitmap, in a zoom panel with paging, single-page
 * printing and print-all. The list constructor builds a display element for each page that lacks
 * one. DiagramLoaded then stores the list, selects the first page and runs DiagramGlobals, which
 * sizes the panel, chooses paged or single display and fits the zoom. ShowPage is the path for
 * changing pages: it updates the selected item, content, arrow buttons, paging text and zoom
 * together. Closing the window sends false on the diagram add-or-remove message channel.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models;
using System.Linq;
using Microsoft.Win32;
using Cyvivia.Controls;
using System.Windows.Media;
using Dorvodor.Hds.Shell.Helper;
using System.Windows.Controls;

/// <summary>
/// Document with Diagrams.
/// </summary>
namespace Dorvodor.Hds.Shell.View.Faults
{
    /// <summary>
    /// Interaction logic for SvgView.xaml
    /// </summary>
    public partial class SvgView : Helper.GenericWindow
    {
        #region Members
        /// <summary>
        /// Data for Diagrams.
        /// </summary>
        DiagramModel selectedDiagramItem;

        /// <summary>
        /// The pages used by Next, Previous and Print All; the selected item is located in it with
        /// IndexOf.
        /// </summary>
        List<DiagramModel> selectedDiagramItems;
        #endregion

        #region Ctor
        /// <summary>
        /// Ctor for SVGView.
        /// </summary>
        public SvgView() : base(Technician.User.Notifier.GenericWindow.HelpEVIT.EmissionsSVG)
        {
            this.InitializeComponent();
            // Printing stays disabled until DiagramLoaded supplies pages.
            this.ButtonPrint.IsEnabled = false;
            this.ButtonPrintAll.IsEnabled = false;

            this.Closed += this.SvgView_Closed;
            if (this.selectedDiagramItem != null)
            {
                this.DiagramGlobals();
            }
        }

        /// <summary>
        /// Requires selectedDiagramItem and its Diagram to be set, because SetupView and UpdateZoom
        /// both read the diagram's size.
        /// </summary>
        private void DiagramGlobals()
        {

            this.SetupView();

            // A non-null LinkNames list selects paged mode; the pager is hidden only when
            // LinkNames is null.
            if (this.selectedDiagramItem.LinkNames != null)
            {
                this.SetupFirstDiagram();
                this.updatePagingText();
            }

            else
            {
                this.StackPanelPaging.Visibility = Visibility.Hidden;
                this.SetupSingleDiagram();
            }

            // Runs after the content is assigned, so the fit uses the new diagram's size.
            this.UpdateZoom();

            this.zoomPanel.MaximumZoomFactor = 10000;
            this.zoomPanel.MinimumZoomFactor = 0;
            this.zoomPanel.MouseWheelKeys = Cyvivia.Common.ModifierKeys.None;
        }

        private void SvgView_Closed(object sender, EventArgs e)
        {
            Messenger.Default.Send(false, Constants.DiagramAddOrRemove);
        }
        #endregion

        #region Event Subscribers
        /// <summary>
        /// Setup new Diagram based on new item.
        /// </summary>
        /// <param name="diagramModel"></param>
        private void DiagramLoaded(List<DiagramModel> diagramModel)
        {
            this.ButtonPrint.IsEnabled = true;
            this.ButtonPrintAll.IsEnabled = true;

            this.selectedDiagramItems = diagramModel;

            // First throws on an empty list, so at least one page must be supplied.
            this.selectedDiagramItem = diagramModel.First();

            this.DiagramGlobals();
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Set up view for new item.
        /// </summary>
        private void SetupView()
        {
            List<double> mediaDPI = this.GetMediaDPI();
            //Values are based on SVG size. This aligns it with standards in shop manual.
            zoomPanel.ImageSize = new Size(this.selectedDiagramItem.Diagram.Width / mediaDPI[0], this.selectedDiagramItem.Diagram.Height / mediaDPI[1]);
            this.zoomPanel.ImageSpot = new System.Windows.Point(0.5, 0.5);

            this.MainGrid.Background = Brushes.White;
            this.zoomPanel.Background = Brushes.White;
        }

        /// <summary>
        /// Setup Diagram when no paging is required.
        /// </summary>
        private void SetupSingleDiagram()
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush(Colors.White);
            // A frozen brush can no longer be changed, so WPF does not track it for changes.
            solidColorBrush.Freeze();

            this.zoomPanel.Background = solidColorBrush;
            this.zoomPanel.Content = this.selectedDiagramItem.Diagram;
        }

        /// <summary>
        /// Setup Diagram when first enter.
        /// </summary>
        private void SetupFirstDiagram()
        {
            this.zoomPanel.Content = this.selectedDiagramItem.Diagram;

            //Set buttons for proper display.
            if (this.selectedDiagramItem.LinkNames.Count <= 1)
            {
                this.ButtonNext.IsEnabled = false;
                this.ButtonPrevious.IsEnabled = false;
            }
            else
            {
                this.ButtonNext.IsEnabled = true;
                this.ButtonPrevious.IsEnabled = false;
            }

        }
        #endregion

        /// <summary>
        /// Opens the window on the diagram pages given (see DiagramsViewModel.GetDiagramPages), the first one shown.
        /// </summary>
        public SvgView(List<DiagramModel> diagramModels) : base(Technician.User.Notifier.GenericWindow.HelpEVIT.EmissionsSVG)
        {
            this.InitializeComponent();
            this.Closed += this.SvgView_Closed;
            // Pages that already have a Diagram keep it; only missing ones are built.
            foreach (var page in diagramModels.Where(d => d.Diagram == null))
                page.Diagram = CreateDiagram(page);
            this.DiagramLoaded(diagramModels);
        }

        /// <summary>
        /// An SVG diagram is shown in a browser sized by the SVG's own width and height (or its viewBox), a picture in an Image.
        /// </summary>
        private static FrameworkElement CreateDiagram(DiagramModel diagram)
        {
            // Without SVG bytes, the page is treated as a bitmap, and DiagramImage must then be a
            // byte array or the cast throws.
            if (diagram.SvgBytes == null)
            {
                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                image.StreamSource = new System.IO.MemoryStream((byte[])diagram.DiagramImage);
                image.EndInit();
                // The pixel width and height give the Image an explicit size, which SetupView and
                // UpdateZoom read.
                return new Image { Source = image, Width = image.PixelWidth, Height = image.PixelHeight };
            }
            string svg = System.Text.Encoding.UTF8.GetString(diagram.SvgBytes);
            var root = System.Xml.Linq.XElement.Parse(svg);
            // Keeps only the leading digits and dots: "210mm" gives 210 and "12.5px" gives 12.5.
            // Null text, text starting with a sign, or unparsable text such as "1.2.3" gives 0.
            double Number(string value) => double.TryParse(new string((value ?? "").TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double n) ? n : 0;
            // A missing viewBox becomes four zeros; its third and fourth entries are the width and
            // height, so "0 0 800 600" yields 800 by 600.
            var viewBox = ((string)root.Attribute("viewBox") ?? "0 0 0 0").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            double width = Number((string)root.Attribute("width")), height = Number((string)root.Attribute("height"));
            // A positive width or height attribute takes precedence over the viewBox. If neither
            // source gives a value, the size is 0, and UpdateZoom then uses a factor of 1.
            var browser = new WebBrowser { Width = width > 0 ? width : Number(viewBox.ElementAtOrDefault(2)), Height = height > 0 ? height : Number(viewBox.ElementAtOrDefault(3)) };
            // The meta tag asks for the browser's newest document mode, and the zero margin keeps
            // the SVG flush with the browser's edges.
            browser.NavigateToString("<html><head><meta http-equiv='X-UA-Compatible' content='IE=edge' /></head><body style='margin:0'>" + svg + "</body></html>");
            return browser;
        }

        /// <summary>The screen's pixels per inch, across and down.</summary>
        private List<double> GetMediaDPI()
        {
            var dpi = VisualTreeHelper.GetDpi(this);
            return new List<double> { dpi.PixelsPerInchX, dpi.PixelsPerInchY };
        }

        /// <summary>Fits the shown diagram into the panel once it has a size, else shows it at its own size.</summary>
        private void UpdateZoom()
        {
            var diagram = this.selectedDiagramItem.Diagram;
            // The smaller ratio makes the whole diagram fit: an 800 by 600 panel and a 1600 by 600
            // diagram give min(0.5, 1) = 0.5. Before layout, ActualWidth is 0, and a diagram with
            // no positive size also gives factor 1.
            this.zoomPanel.ZoomFactor = this.zoomPanel.ActualWidth > 0 && diagram.Width > 0 && diagram.Height > 0
                ? Math.Min(this.zoomPanel.ActualWidth / diagram.Width, this.zoomPanel.ActualHeight / diagram.Height) : 1;
        }

        /// <summary>Shows the page's name and its number among the linked pages.</summary>
        private void updatePagingText()
        {
            // IndexOf's -1 for an absent item is clamped to 0, and a null list also gives 0. For
            // example, index 2 with five link names shows the third name followed by "(3/5)".
            int index = Math.Max(0, this.selectedDiagramItems?.IndexOf(this.selectedDiagramItem) ?? 0);
            this.TextBlockPagingInfo.Text = this.selectedDiagramItem.LinkNames.ElementAtOrDefault(index) + " (" + (index + 1) + "/" + this.selectedDiagramItem.LinkNames.Count + ")";
        }

        private void ShowPage(int index)
        {
            // The index must lie within selectedDiagramItems; the button states set below stop
            // Next and Previous from moving past either end.
            this.selectedDiagramItem = this.selectedDiagramItems[index];
            this.SetupView();
            this.zoomPanel.Content = this.selectedDiagramItem.Diagram;
            this.ButtonPrevious.IsEnabled = index > 0;
            this.ButtonNext.IsEnabled = index < this.selectedDiagramItems.Count - 1;
            this.updatePagingText();
            // The zoom is refitted last, after the new content and image size are in place.
            this.UpdateZoom();
        }

        /// <summary>
        /// Moves relative to the shown item's position, which IndexOf finds in the page list.
        /// </summary>
        private void OnNext(object sender, RoutedEventArgs e) => this.ShowPage(this.selectedDiagramItems.IndexOf(this.selectedDiagramItem) + 1);

        private void OnPrevious(object sender, RoutedEventArgs e) => this.ShowPage(this.selectedDiagramItems.IndexOf(this.selectedDiagramItem) - 1);

        private void OnZoomIn(object sender, RoutedEventArgs e) => this.zoomPanel.ZoomFactor *= 1.25;

        private void OnZoomOut(object sender, RoutedEventArgs e) => this.zoomPanel.ZoomFactor /= 1.25;

        /// <summary>
        /// Reset refits the diagram to the panel rather than returning to a factor of 1.
        /// </summary>
        private void OnReset(object sender, RoutedEventArgs e) => this.UpdateZoom();

        private void OnPrint(object sender, RoutedEventArgs e)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(this.zoomPanel, this.selectedDiagramItem.DiagramName);
        }

        /// <summary>Prints every page in turn, then shows the page that was shown before.</summary>
        private void OnPrintAll(object sender, RoutedEventArgs e)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true)
                return;
            // The shown position is saved first, because ShowPage changes selectedDiagramItem
            // during the loop.
            int shown = this.selectedDiagramItems.IndexOf(this.selectedDiagramItem);
            for (int i = 0; i < this.selectedDiagramItems.Count; i++)
            {
                this.ShowPage(i);
                // Forcing layout makes sure the page just set is measured and arranged before it
                // is printed, so the print does not capture the previous layout.
                this.zoomPanel.UpdateLayout();
                dialog.PrintVisual(this.zoomPanel, this.selectedDiagramItem.DiagramName);
            }
            // Restores the page that was shown before printing began, including its buttons, text
            // and zoom.
            this.ShowPage(shown);
        }
    }
}
