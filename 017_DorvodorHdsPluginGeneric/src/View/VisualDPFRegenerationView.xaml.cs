namespace Dorvodor.Hds.Plugin.Generic.View
{
    using System.Windows;
    using System.Windows.Controls;
    using Dorvodor.Hds.Plugin.Base.Entities;

    [PluginView(FormId.XvdsVisualDpfRegenerationView)]
    public partial class VisualDPFRegenerationView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the VisualDPFRegenerationView class.
        /// </summary>
        public VisualDPFRegenerationView()
        {
            // The PluginView attribute ties this view to its form id, so changing the id changes
            // which screen the plugin host shows.
            this.InitializeComponent();
        }
    }
}
