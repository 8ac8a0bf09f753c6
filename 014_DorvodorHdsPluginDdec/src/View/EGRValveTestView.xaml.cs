/*
 * Code-behind for a WPF user control registered under the EGR valve test form id; it only loads
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ddec.View
{
    [PluginView(FormId.EGRValveTestView)]
    public partial class EGRValveTestView : UserControl
    {
        #region Constructor
        public EGRValveTestView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
