/*
 * Code-behind for a WPF user control registered under the VSS enum calibration form id; it loads
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ddec.View
{
    [PluginView(FormId.VssEnumCalibrationView)]
    public partial class VssEnumCalibrationView : UserControl
    {
        #region Constructor
        public VssEnumCalibrationView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Once the control has loaded, this moves keyboard focus to the value combo box so the
            // user can pick a value straight away.
            comboBoxValue.Focus();
        }
        #endregion
    }
}
