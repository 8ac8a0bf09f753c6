/*
 * Logged aftertreatment data screen of the aftertreatment service test, that loads its
 * layout and gives it a new TorronixAFTSystemLoggedDataViewModel.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Torronix.ViewModel;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    [PluginView(FormId.TorronixAFTServiceRegenTest)]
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
