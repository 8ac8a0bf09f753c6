using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// Chooses between the heavy-duty and the light/medium scan.
    /// </summary>
    public partial class ScanSelectionView : UserControl
    {
        public ScanSelectionView()
        {
            InitializeComponent();
        }
    }
}
