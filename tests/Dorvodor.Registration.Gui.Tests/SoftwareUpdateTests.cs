using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using Dorvodor.Registration.Gui.Forms;
using Xunit;

namespace Dorvodor.Registration.Gui.Tests
{
    [Collection("Display")]
    public class SoftwareUpdateTests
    {
        private readonly Display display;

        public SoftwareUpdateTests(Display display)
        {
            this.display = display;
            SoftwareUpdateAccess.Instance.Initialize(1, new Version(1, 0), display.Server.Prefix + "Software.asmx");
        }

        private static Button Button(Form form, string text) => form.Controls.OfType<Button>().Single(b => b.Text == text);

        [Fact]
        public void UpdateSoftware_WithoutTheUpdateService_SavesTheUpdateLocally()
        {
            string saved = Path.Combine(display.Folder, "saved", "DorvodorHds-1.1.exe");
            using (var form = new FormUpdateSoftware { AskUpgrade = (u, f) => new UpgradeAvailableResponse(false, true), AskSaveFileName = name => saved })
            {
                var presenter = new SoftwareUpdatePresenter(form);
                presenter.CheckForUpdates(false);

                Assert.Contains("Version 1.1.0.0 is available.", form.MessageText);
                Assert.Same(presenter.Results.Update, presenter.ToInstall);

                Button(form, "Update").PerformClick();

                Assert.True(Display.PumpUntil(() => form.MessageText.StartsWith("The update has been saved")), form.MessageText);
                Assert.Equal("installer 1.1", File.ReadAllText(saved));
                Assert.True(Button(form, "OK").Visible);
            }
        }

        [Fact]
        public void UpdateSoftware_WhenSavingLocallyFails_SaysSoOnceAndLeavesNoFile()
        {
            string saved = Path.Combine(display.Folder, "saved", "DorvodorHds-2.0.exe"); // not served: 404
            int asked = 0;
            using (var form = new FormUpdateSoftware { AskUpgrade = (u, f) => new UpgradeAvailableResponse(false, false), AskSaveFileName = name => { asked++; return saved; } })
            {
                new SoftwareUpdatePresenter(form).CheckForUpdates(true);
                Button(form, "Update").PerformClick();

                Assert.True(Display.PumpUntil(() => Button(form, "OK").Visible), form.MessageText);
                Display.PumpUntil(() => asked > 1, 1000);
                Assert.Equal(1, asked);
                Assert.Equal("The update could not be downloaded.", form.MessageText);
                Assert.False(File.Exists(saved));
                Button(form, "OK").PerformClick(); // closing it ends its presenter's part in later downloads
            }
        }

        [Fact]
        public void UpgradeAvailable_UpgradeNowDoNotShowAgainAndRemindLater()
        {
            string[] answers = { "Upgrade now", "Don't show again", "Remind me later" };
            var enabled = new bool[answers.Length];
            int answered = 0;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                FormUpgradeAvailable dialog = Application.OpenForms.OfType<FormUpgradeAvailable>().FirstOrDefault();
                if (dialog != null)
                {
                    Button button = Button(dialog, answers[answered]);
                    enabled[answered++] = Button(dialog, "Don't show again").Enabled;
                    if (button.Enabled) button.PerformClick(); else dialog.Close();
                }
            };
            timer.Start();

            using (var form = new FormUpdateSoftware())
            {
                var presenter = new SoftwareUpdatePresenter(form);
                presenter.CheckForUpdates(true);
                Assert.Same(presenter.Results.Upgrade, presenter.ToInstall);

                presenter.CheckForUpdates(false);
                Assert.Same(presenter.Results.Update, presenter.ToInstall);
                Assert.Null(SoftwareUpdateAccess.Instance.CheckForUpdates(false).Upgrade);

                presenter.CheckForUpdates(true);
                Assert.True(SoftwareUpdateAccess.Instance.RemindUpgradeLater);
                form.CloseView();
            }
            timer.Dispose();

            Assert.Equal(new[] { false, true, false }, enabled); // "don't show again" only on a check of its own
        }

        [Fact]
        public void CheckForUpdates_WithoutTheServer_TellsItCouldNotConnect()
        {
            SoftwareUpdateAccess.Instance.Initialize(1, new Version(1, 0), "http://127.0.0.1:1/Software.asmx");
            using (var form = new FormUpdateSoftware())
            {
                new SoftwareUpdatePresenter(form).CheckForUpdates(false);

                Assert.Equal("The update server could not be reached.", form.MessageText);
                Assert.True(Button(form, "OK").Visible);
                Assert.False(Button(form, "Update").Visible);
            }
        }
    }
}
