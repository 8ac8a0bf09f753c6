using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    /// <summary>
    /// The walk through the wizard's pages, as far as plain code goes: each licence answer on the way (login, product key,
    /// activation code, renewal) is the hidden one, so the walk stops at the first refusal and tells it.
    /// </summary>
    public static partial class RegistrationWizard
    {
        private static void ShowPages()
        {
            using (var splash = new Forms.SplashScreen(null, "Connecting to the registration server..."))
            {
                splash.Show(ownerControl);
                splash.Refresh();
                RegistrationAccess.Connect();
            }

            Form[] pages;
            if (RegistrationAccess.RegistrationValid)
            {
                pages = new Form[] { new Forms.WizardViewInformation("This product is registered.") };
            }
            else if (!string.IsNullOrEmpty(RegistrationAccess.Product?.Key) && RegistrationAccess.LicenseExpired)
            {
                pages = new Form[] { new Forms.WizardViewExpired("the licence of this product has expired."), new FormSuccess("The licence has been renewed.") };
            }
            else
            {
                string[] languages = new[] { CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, "en" }.Except(new[] { CultureInfo.InvariantCulture.TwoLetterISOLanguageName }).Distinct().ToArray();
                pages = new Form[] { new FormWelcome(), new FormLanguage(languages), new Forms.WizardViewLogin(), new FormOwnerInfo(), new FormProductKey(), new FormActivationCode(), new FormSuccess("The product has been registered.") };
            }

            int page = 0;
            while (page >= 0 && page < pages.Length)
            {
                DialogResult answer = pages[page].ShowDialog(ownerControl);
                page = answer == DialogResult.OK ? page + 1 : answer == DialogResult.Retry ? page - 1 : -1;
            }
            foreach (Form form in pages)
            {
                form.Dispose();
            }

            if (page < 0)
            {
                using (var error = new ErrorDialog(null, "Not registered", "The registration was not completed: the product is not registered."))
                {
                    if (error.ShowDialog(ownerControl) == DialogResult.Retry)
                    {
                        ShowPages();
                    }
                }
            }
        }

        private static void ShowCheckForUpdates(bool forceRecheck, bool mustBeRegistered)
        {
            if (mustBeRegistered && !RegistrationAccess.RegistrationValid)
            {
                using (var error = new ErrorDialog(null, "Not registered", "Updates are offered to registered products only."))
                {
                    error.ShowDialog(ownerControl);
                }
                return;
            }
            using (var check = new FormCheckForUpdates(forceRecheck))
            {
                check.ShowDialog(ownerControl);
            }
        }

        private static void ShowDeactivation()
        {
            using (var splash = new Forms.SplashScreenDeactivation())
            {
                splash.Show(ownerControl);
                splash.Refresh();
                RegistrationAccess.Connect();
            }
            using (var deactivate = new FormDeactivate())
            {
                deactivate.ShowDialog(ownerControl);
            }
        }
    }
}
