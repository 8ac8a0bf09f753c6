using System.Windows;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The applications of one OEM group, by sub-group; choosing one runs it and closes the dialog.
    /// </summary>
    public partial class OemAppGroupView : Window
    {
        public OemAppGroupView()
        {
            InitializeComponent();
            Loaded += (s, e) => ((OemAppGroupViewModel)DataContext).ViewActivatedCommand.Execute(null);
            Closed += (s, e) => ((OemAppGroupViewModel)DataContext).ViewDeactivatedCommand.Execute(null);
        }
    }
}
