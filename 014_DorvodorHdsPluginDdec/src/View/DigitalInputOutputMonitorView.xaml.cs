/*
 * Code-behind for a WPF user control registered under the digital input/output monitor form id; it
 * only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ddec.View
{
    [PluginView(FormId.DigitalInputOutputMonitorView)]
    public partial class DigitalInputOutputMonitorView : UserControl
    {
        #region Constructor
        public DigitalInputOutputMonitorView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
