/*
 * DpfRegen screen registered under TORRONIX_DPF_REGEN, whose constructor only loads the XAML layout
 * and attaches no view model, so any DataContext must come from elsewhere.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    /// <summary>
    /// Interaction logic for DpfRegenTestView.xaml
    /// </summary>
    [PluginView(FormId.TORRONIX_DPF_REGEN)]
    public partial class DpfRegenTestView
    {
        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public DpfRegenTestView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
