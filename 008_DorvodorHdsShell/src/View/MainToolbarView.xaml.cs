using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The main toolbar.
    /// </summary>
    public partial class MainToolbarView : UserControl
    {
        public MainToolbarView()
        {
            InitializeComponent();
        }
    }
}
