using System.Windows;
using System.Windows.Controls;
using mshtml;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.View.Faults
{
    /// <summary>
    /// Interaction logic for RemoveAndInstallView.xaml
    /// </summary>
    public partial class RemoveAndInstallView : BaseView
    {
        #region Ctor
        /// <summary>
        /// Setup RemoveAndInstallView.
        /// </summary>
        /// <param name="baseFaultMenuItem">Data for view.</param>
        public RemoveAndInstallView(FaultMenuItem baseFaultMenuItem)
        {
            this.InitializeComponent();

            this.SelectedFault = baseFaultMenuItem;
            // SelectedFault must be set first, because the browser is filled from its HTML; a null
            // item throws here.
            this.webBrowserDescription.NavigateToString(this.SelectedFault.HTML);
        }
        #endregion
    }
}
