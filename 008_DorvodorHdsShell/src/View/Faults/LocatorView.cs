/*
 * Shows a locator's picture in a window that can be zoomed and printed. When the window closes, it
 * sends false on the fault-locator add-or-remove message channel. The view-model constructor
 * chains to the parameterless one, so the close handler is attached before the picture is decoded
 * from its bytes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cyvivia.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.View.Faults
{
    public partial class LocatorView : Helper.GenericWindow
    {
        public LocatorView() : base(Technician.User.Notifier.GenericWindow.HelpEVIT.PREEmissionsLocator)
        {
            this.InitializeComponent();
            this.Closed += this.LocatorView_Closed;
        }

        /// <summary>
        /// Shows the locator picture of the view model's locator.
        /// </summary>
        public LocatorView(Dorvodor.Hds.Shell.ViewModel.LocatorViewModel viewModel) : this()
        {
            this.DataContext = viewModel;
            this.Title = viewModel.Locator.LocatorName;
            // Only a byte array is decoded; any other image value leaves the picture empty.
            if (viewModel.Locator.LocatorImage is byte[] bytes)
            {
                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the picture does not depend on
                // the memory stream after this.
                image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                image.StreamSource = new System.IO.MemoryStream(bytes);
                image.EndInit();
                this.LocatorImage.Source = image;
            }
        }

        /// <summary>
        /// Zoom in multiplies by 1.25 and zoom out divides by 1.25, so one of each returns to the
        /// same factor (1 to 1.25 and back to 1).
        /// </summary>
        private void OnZoomIn(object sender, RoutedEventArgs e) => this.zoomPanel.ZoomFactor *= 1.25;

        private void OnZoomOut(object sender, RoutedEventArgs e) => this.zoomPanel.ZoomFactor /= 1.25;

        private void OnReset(object sender, RoutedEventArgs e) => this.zoomPanel.ZoomFactor = 1;

        private void OnPrint(object sender, RoutedEventArgs e)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(this.MainGrid, this.Title);
        }

        private void LocatorView_Closed(object sender, EventArgs e)
        {
            Messenger.Default.Send(false, Constants.FaultLocatorAddOrRemove);
        }
    }
}
