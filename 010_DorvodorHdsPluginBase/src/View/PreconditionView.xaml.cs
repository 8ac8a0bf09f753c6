namespace Dorvodor.Hds.Plugin.Base.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Lists the preconditions not yet met; its DataContext is the PreconditionViewModel that
    /// PluginBase takes.
    /// </summary>
    public partial class PreconditionView : UserControl
    {
        public PreconditionView()
        {
            this.InitializeComponent();
        }
    }
}
