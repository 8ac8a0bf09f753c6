/*
 * Code-behind for a WPF user control registered under the digital input/output test form id; it
 * only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ddec.View
{
    [PluginView(FormId.DigitalInputOutputTestView)]
    public partial class DigitalInputOutputTestView : UserControl
    {
        #region Constructor
        public DigitalInputOutputTestView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
