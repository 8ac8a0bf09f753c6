namespace Dorvodor.Hds.Plugin.Generic.View
{
    using Dorvodor.Hds.Plugin.Base.Entities;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a control that provides a wheel sequence view.
    /// </summary>
    [PluginView(FormId.AntilockBrakeSystemWheelSequence)]
    public partial class WheelSequence : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the WheelSequence class.
        /// </summary>
        public WheelSequence()
        {
            // The PluginView attribute registers this view for the wheel sequence form id used by
            // the plugin host.
            this.InitializeComponent();
        }
    }
}
