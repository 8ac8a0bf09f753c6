using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// A dialog with OK and Cancel under the content its caller puts in Body; OK closes it with true.
    /// </summary>
    public partial class OkCancelDialog : Window
    {
        public OkCancelDialog()
        {
            InitializeComponent();
            OKButton.Click += (s, e) => DialogResult = true;
        }
    }
}
