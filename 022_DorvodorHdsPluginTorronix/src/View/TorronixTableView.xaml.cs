/*
 * Table screen registered under FORM_VOL_TABLE_VIEW that pairs its loaded layout with a view
 * model.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Torronix.ViewModel;

namespace Dorvodor.Hds.Plugin.Torronix.View
{
    [PluginView(FormId.FORM_VOL_TABLE_VIEW)]
    public partial class TorronixTableView
    {
        #region Public Methods

        public TorronixTableView()
        {
            InitializeComponent();
            // Each instance creates its own view model, and the layout's bindings resolve against
            // it.
            DataContext = new TorronixTableViewModel();
        }

        #endregion
    }
}
