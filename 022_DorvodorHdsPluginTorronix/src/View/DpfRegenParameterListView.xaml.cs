/*
 * User control for the DpfRegen parameter list that only loads its layout; it carries no
 * PluginView attribute, so it gets no form identifier of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for DpfRegenParameterListView.xaml
    /// </summary>
    public partial class DpfRegenParameterListView : UserControl
    {
        public DpfRegenParameterListView()
        {
            InitializeComponent();
        }
    }
}
