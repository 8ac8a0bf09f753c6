/*
 * Code-behind for the service-routine screen: whenever the option combo box changes, it calls
 * ClearProgressText on the RoutineViewModel held in its DataContext.
 */
#region Using

using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Lmt.ViewModel;

#endregion

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    [PluginView(FormId.FormLmtRoutineView)]
    public partial class RoutineView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoutineView"/> class.
        /// </summary>
        public RoutineView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Uses as rather than a cast, so this is null when the DataContext is unset or of another
        /// type.
        /// </summary>
        private RoutineViewModel Vm => this.DataContext as RoutineViewModel;

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on every selection change, including changes made through bindings, so a
            // RoutineViewModel must already be the DataContext by then.
            Vm.ClearProgressText();
        }
    }
}
