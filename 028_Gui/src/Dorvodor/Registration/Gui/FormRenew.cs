/*
 * Renewal page that shows the registration website in a browser and renews the activation code
 * when Next is clicked. The update button is virtual, so FormCheckForUpdates replaces it with its
 * own check.
 */
using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormRenew : WizardView
    {
        public FormRenew()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                // Navigation happens on Load, and only when a website is set.
                if (Dorvodor.Registration.Api.RegistrationAccess.RegistrationWebsite != null)
                {
                    _webBrowserControl.Navigate(Dorvodor.Registration.Api.RegistrationAccess.RegistrationWebsite);
                }
            };
        }

        /// <summary>
        /// Renews the activation code; the answer stands in a progress dialog, Next leads on only when the licence is valid again.
        /// </summary>
        private void NextArrow_Click(object sender, System.EventArgs e)
        {
            // The progress dialog is modeless, so it stays up while the renewal call below runs.
            var progress = new ProgressDialog(null, "Renewing the licence...");
            progress.Show(this);
            _busyControl.Visible = true;
            Dorvodor.Registration.Api.RegistrationAccess.RenewActivationCode();
            // Renewal counts only when the activation code validates and the licence is not
            // expired. Otherwise the page stays open and only the dialog reports the failure.
            bool renewed = Dorvodor.Registration.Api.RegistrationAccess.ValidateActivationCode() && !Dorvodor.Registration.Api.RegistrationAccess.LicenseExpired;
            _busyControl.Visible = false;
            progress.Complete(renewed ? "The licence has been renewed." : "The licence could not be renewed.");
            if (renewed)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Checks for software updates.
        /// </summary>
        protected virtual void UpdatesButton_Click(object sender, System.EventArgs e)
        {
            // Passing true forces a fresh check. The check runs as a modal dialog over this page.
            using (var check = new FormCheckForUpdates(true))
            {
                check.ShowDialog(this);
            }
        }
    }
}
