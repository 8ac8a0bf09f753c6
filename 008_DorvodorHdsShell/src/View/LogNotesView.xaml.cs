using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The log notes of the current vehicle history session, and a new note.
    /// </summary>
    public partial class LogNotesView : UserControl
    {
        public LogNotesView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as LogNotesViewModel)?.LoadWindowCommand.Execute(null);
        }
    }
}
