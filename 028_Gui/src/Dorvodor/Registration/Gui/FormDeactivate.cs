/*
 * Page that releases this computer's licence through RegistrationAccess and shows either the
 * deactivation number or the refusal.
 */
using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormDeactivate : WizardView
    {
        public FormDeactivate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the licence of this computer; on success the deactivation number is shown, else the refusal.
        /// </summary>
        private void DeactivateButton_Click(object sender, System.EventArgs e)
        {
            // The button is disabled first so a second click cannot start another deactivation
            // while this one runs.
            _deactivateButton.Enabled = false;
            _deactivationProcessControlBusyAnimation.Visible = true;
            // This call runs on the UI thread, and the result is read from DeactivationResult
            // afterwards.
            RegistrationAccess.DeactivateSoftwareLicense();
            _deactivationProcessControlBusyAnimation.Visible = false;

            if (RegistrationAccess.DeactivationResult)
            {
                _deactivationNumberLabel.Text = "The licence has been deactivated. Deactivation number:";
                // The number shown is the client challenge code read after deactivating. On
                // success the button stays disabled.
                _deactivationNumberTextBox.Text = RegistrationAccess.ClientChallengCode.ToString();
                _deactivationNumberTextBox.Visible = true;
            }
            else
            {
                _deactivationNumberLabel.Text = "The licence could not be deactivated.";
                // On refusal the button is enabled again so the user can retry.
                _deactivateButton.Enabled = true;
            }
        }
    }
}
