/*
 * Code-behind for the view the PluginView attribute registers under
 * FormId.TorlalorEngineAbuseHistory; its markup is empty.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torlalor.View
{
    /// <summary>
    /// EngineAbuseHistoryView.xaml 
    /// </summary>
    [PluginView(FormId.TorlalorEngineAbuseHistory)]
    public partial class EngineAbuseHistoryView : UserControl
    {
        /// <summary>
        /// Constructor of <see cref="EngineAbuseHistoryView"/>
        /// </summary>
        public EngineAbuseHistoryView()
        {
            // Loads the XAML for this control; it must run before the control is shown.
            InitializeComponent();
        }
    }
}
