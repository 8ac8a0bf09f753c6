using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormCheckForUpdates : FormRenew
    {
        private readonly bool _forceRecheck;

        public FormCheckForUpdates(bool forceRecheck)
        {
            _forceRecheck = forceRecheck;
            _nextArrow.Visible = false;
            Text = "Check for Updates";
        }

        /// <summary>
        /// Asks the update service under a status dialog; the update form offers what it found.
        /// </summary>
        protected override void UpdatesButton_Click(object sender, System.EventArgs e)
        {
            var update = new FormUpdateSoftware { Owner = this }; // the presenter shows it over this page
            FormClosed += (s, a) => update.CloseView(); // Mono leaves owned forms open
            var presenter = new SoftwareUpdatePresenter(update);
            using (var status = new StatusDialog(null, "Checking for updates..."))
            {
                status.Show(this);
                status.Refresh();
                presenter.CheckForUpdates(_forceRecheck);
            }
            _result = presenter.Results.ResultCode;
        }
    }
}
