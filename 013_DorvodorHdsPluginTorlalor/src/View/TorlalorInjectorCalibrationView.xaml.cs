/*
 * Code-behind for the view registered under FormId.TorlalorInjectorCalibration; its markup holds
 * one TextBox, textBoxNewValue, which takes keyboard focus once the control loads.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torlalor.View
{
    /// <summary>
    /// TorlalorInjectorCalibrationView.xaml 
    /// </summary>
    [PluginView(FormId.TorlalorInjectorCalibration)]
    public partial class TorlalorStringCalibrationView : UserControl
    {
        /// <summary>
        /// Constructor of <see cref="TorlalorStringCalibrationView"/>
        /// </summary>
        public TorlalorStringCalibrationView()
        {
            // Must run first: it creates textBoxNewValue and hooks up the Loaded handler named in
            // the markup.
            InitializeComponent();
        }

        /// <summary>
        /// UserControl_Loaded
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, so focus returns to the box each time the control is
            // loaded again.
            this.textBoxNewValue.Focus();
        }
    }
}
