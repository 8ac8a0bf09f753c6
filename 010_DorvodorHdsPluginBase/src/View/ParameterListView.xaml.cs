/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
namespace Dorvodor.Hds.Plugin.Base.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ParameterListView.xaml
    /// </summary>
    public partial class ParameterListView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterListView"/> class.
        /// </summary>
        public ParameterListView()
        {
            this.InitializeComponent();
        }
    }
}
