/*
 * A WPF user control tagged with form id FID_699 that hosts an empty ItemsControl.
 */
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Ralvomex.View
{
    [PluginView(FormId.FID_699_Injector_Codes)]
    public partial class InjectorCodesView : UserControl
    {
        public InjectorCodesView()
        {
            // The mainGrid and GridPanel fields stay null until this call has run.
            InitializeComponent();
        }
    }
}
