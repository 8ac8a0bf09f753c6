namespace Dorvodor.Hds.Plugin.Generic.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a control that provides a progress bar view.
    /// </summary>
    [PluginView(FormId.ProgressBarPlugin)]
    public partial class ProgressBar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProgressBar class.
        /// </summary>
        public ProgressBar()
        {
            // The PluginView attribute registers this view for the progress bar form id used by
            // the plugin host.
            this.InitializeComponent();
        }
    }
}
