/*
 * Shows a fault item's HTML specifications in an embedded browser. The fault is stored first, and
 * its HTML text is rendered as the page content.
 */
using mshtml;
using Dorvodor.Hds.Shell.Helper;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.VisualStyles;

namespace Dorvodor.Hds.Shell.View.Faults
{
    public partial class SpecsView : BaseView
    {
        #region Ctor
        /// <summary>
        /// Specs view constructor.
        /// </summary>
        /// <param name="baseFaultMenuItem">Data for view.</param>
        public SpecsView(FaultMenuItem baseFaultMenuItem)
        {
            this.InitializeComponent();

            this.SelectedFault = baseFaultMenuItem;
            // NavigateToString renders the given string as the document itself rather than loading
            // a location.
            this.webBrowserDescription.NavigateToString(this.SelectedFault.HTML);
        }
        #endregion
    }
}
