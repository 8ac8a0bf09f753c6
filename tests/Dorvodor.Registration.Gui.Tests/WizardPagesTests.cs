using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using Xunit;

namespace Dorvodor.Registration.Gui.Tests
{
    [Collection("Display")]
    public class WizardPagesTests
    {
        private readonly Display display;

        public WizardPagesTests(Display display) => this.display = display;

        [Fact]
        public void WelcomeAndLanguage_LeadOnOrLeave()
        {
            using (var welcome = new FormWelcome())
            using (var language = new FormLanguage("de", "en"))
            {
                welcome.Show();
                Display.One<Button>(welcome, "Exit").PerformClick();
                Assert.Equal(DialogResult.Cancel, welcome.DialogResult);

                language.Show();
                Assert.Equal("de", language.Language);
                Display.All<RadioButton>(language).Last().Checked = true;
                Display.Click(Display.All<NextArrow>(language).Single());
                Assert.Equal("en", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal(DialogResult.OK, language.DialogResult);
            }
        }

        [Fact]
        public void Splash_ColoursItsDotsWhenShown()
        {
            using (var splash = new Forms.SplashScreen(null, "Connecting to the registration server..."))
            {
                splash.Show();
                PictureBox dot = Display.All<PictureBox>(splash).ElementAt(1);
                Assert.True(Display.PumpUntil(() => dot.BackColor == System.Drawing.Color.SteelBlue, 3000)); // on Shown; its DispatcherTimer never ticks under Mono
            }
        }

        [Fact]
        public void ActivationCode_IsRefused_AndTheChallengeCodeGoesToPrint()
        {
            var opened = new List<string>();
            using (var form = new FormActivationCode("ABCD-1234"))
            using (Display.Answer(dialog =>
            {
                opened.Add(dialog.GetType().Name + ":" + dialog.Text + ":" + Display.All<TextBox>(dialog).FirstOrDefault()?.Text);
                if (dialog is FormRegistrationInfo) Display.One<Button>(dialog, "Print").PerformClick();
                if (dialog.Text == "Print") dialog.AcceptButton.PerformClick(); // no printer here: printing fails
                else dialog.Close();
            }))
            {
                form.Show();
                Display.One<Button>(form, "Activate").PerformClick();
                Assert.Equal("The activation code was not accepted.", Display.All<Label>(form).Last().Text);
                Assert.Equal(DialogResult.None, form.DialogResult);

                Display.One<Button>(form, "Print...").PerformClick();
            }
            Assert.Equal("FormRegistrationInfo:Registration Information:Client challenge code: 0", opened[0]);
            Assert.Equal(new[] { "DialogForm:Print", "MessageBoxForm:Printing Problem" }, opened.Skip(1).Select(o => o.Substring(0, o.LastIndexOf(':'))));
        }

        [Fact]
        public void Expired_TheRenewalIsRefused()
        {
            using (var form = new Forms.WizardViewExpired("the licence has expired."))
            {
                form.Show();
                Display.Click(Display.All<NextArrow>(form).Single());

                ProgressDialog progress = Application.OpenForms.OfType<ProgressDialog>().Single();
                Assert.Equal("The licence could not be renewed.", Display.All<Label>(progress).First().Text);
                Assert.True(Display.One<Button>(progress, "OK").Enabled);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Display.One<Button>(progress, "OK").PerformClick();
                Assert.Empty(Application.OpenForms.OfType<ProgressDialog>());
            }
        }

        [Fact]
        public void CheckForUpdates_OffersTheUpdate_AndIsRefusedWhenRegistrationIsRequired()
        {
            SoftwareUpdateAccess.Instance.Initialize(1, new Version(1, 0), display.Server.Prefix + "Software.asmx");
            var seen = new List<string>();
            using (Display.Answer(dialog =>
            {
                if (dialog is FormCheckForUpdates)
                {
                    Display.One<Button>(dialog, "Check for updates").PerformClick();
                    seen.Add(Application.OpenForms.OfType<FormUpdateSoftware>().Single().MessageText);
                }
                seen.Add(dialog.Text);
                dialog.Close();
            }))
            {
                RegistrationWizard.CheckForUpdates();
                RegistrationWizard.CheckForUpdates(false, true);
            }
            Assert.Equal("Upgrade Available", seen[0]);
            Assert.Contains(" is available.", seen[1]);
            Assert.Equal(new[] { "Check for Updates", "Not registered" }, seen.Skip(2));
        }

        [Fact]
        public void Dialogs_StatusProgressErrorTextAndBrowser()
        {
            using (var status = new StatusDialog(null, "Checking..."))
            using (var progress = new ProgressDialog(null, "Renewing..."))
            using (var error = new ErrorDialog(null, "Not registered", "refused"))
            using (var text = new TextDialog(null, "<p>terms</p>"))
            using (var browser = new BrowserDialog(null, new Uri(display.Server.Prefix)))
            {
                status.Show();
                Assert.False(Display.One<Button>(status, "OK").Visible);

                progress.Show();
                Assert.False(Display.One<Button>(progress, "OK").Enabled);
                progress.Complete("Done.");
                Assert.True(Display.One<Button>(progress, "OK").Enabled);

                error.Show();
                Display.One<Button>(error, "Retry").PerformClick();
                Assert.Equal(DialogResult.Retry, error.DialogResult);

                text.Show();
                Assert.False(Display.All<ControlBusyAnimation>(text).Single().Visible); // its own text: nothing to load

                browser.Show();
                Assert.True(Display.All<ControlBusyAnimation>(browser).Single().Visible); // loading the page
            }
        }
    }
}
