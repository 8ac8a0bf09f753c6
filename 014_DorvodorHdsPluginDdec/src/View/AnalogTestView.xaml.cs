/*
 * Code-behind for a WPF user control registered under the analog-test form id; it only loads its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ddec.View
{
    [PluginView(FormId.AnalogTestView)]
    public partial class AnalogTestView : UserControl
    {
        #region Constructor
        public AnalogTestView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
