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

        List<DiagramModel> selectedDiagramItems;
        #endregion

        #region Ctor
        /// <summary>
        /// Ctor for SVGView.
        /// </summary>
        public SvgView() : base(Technician.User.Notifier.GenericWindow.HelpEVIT.EmissionsSVG)
        {
            this.InitializeComponent();
            this.ButtonPrint.IsEnabled = false;
            this.ButtonPrintAll.IsEnabled = false;

            this.Closed += this.SvgView_Closed;
            this.DiagramGlobals();
        }

        /// <summary>
        /// Shared setup run both at construction and whenever a new diagram list arrives;
        /// selectedDiagramItem must already be set or this throws.
        /// </summary>
        private void DiagramGlobals()
        {

            this.SetupView();

            // A null LinkNames means the diagram has no pages, so the paging controls are hidden
            // instead.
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

            this.UpdateZoom();

            // Zoom limits are set after content and zoom are applied, so they hold for each new
            // diagram.
            this.zoomPanel.MaximumZoomFactor = 10000;
            this.zoomPanel.MinimumZoomFactor = 0;
            this.zoomPanel.MouseWheelKeys = Cyvivia.Common.ModifierKeys.None;
        }

        private void SvgView_Closed(object sender, EventArgs e)
        {
            // Sending false on this token tells listeners the diagram window has gone, so it can
            // be opened again.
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

            // Only the first diagram is shown at first; an empty list makes First throw.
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
            // Index 0 is used for width and index 1 for height, so the list needs at least two
            // values.
            List<double> mediaDPI = this.GetMediaDPI();
            //Values are based on SVG size. This aligns it with standards in shop manual.
            zoomPanel.ImageSize = new Size(this.selectedDiagramItem.Diagram.Width / mediaDPI[0], this.selectedDiagramItem.Diagram.Height / mediaDPI[1]);
            // A spot of 0.5, 0.5 centres the image in the panel.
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
            // Freezing makes the brush read-only, so it cannot be changed later.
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
    }
}
