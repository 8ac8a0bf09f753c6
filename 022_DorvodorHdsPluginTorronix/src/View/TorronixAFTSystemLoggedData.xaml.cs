/*
 * Logged aftertreatment data screen, also registered under FORM_VOL_TABLE_VIEW, that loads its
 * layout and gives it a new TorronixAFTSystemLoggedDataViewModel.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Torronix.ViewModel;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    [PluginView(FormId.FORM_VOL_TABLE_VIEW)]
    public partial class TorronixAFTSystemLoggedData
    {
        #region Public Methods

        public TorronixAFTSystemLoggedData()
        {
            InitializeComponent();
            DataContext = new TorronixAFTSystemLoggedDataViewModel();
        }

        #endregion
    }
}
