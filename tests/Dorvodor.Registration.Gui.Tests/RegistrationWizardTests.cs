using System;
using System.Linq;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using Xunit;

namespace Dorvodor.Registration.Gui.Tests
{
    [Collection("Display")]
    public class RegistrationWizardTests
    {
        [Fact]
        public void Run_EndsInTheRefusal()
        {
            RegistrationWizard.Initialize(1, new Version(1, 0));
            ulong clientCode = 42;

            Assert.False(RegistrationWizard.Run(ref clientCode));
            Assert.False(RegistrationWizard.RunAsToken(ref clientCode));
            Assert.True(RegistrationWizard.LicenseExpired);
        }

        [Fact]
        public void Deactivate_EndsInTheRefusal()
        {
            RegistrationWizard.Deactivate();
            Assert.False(RegistrationAccess.ReleaseSoftwareLicense());

            using (var form = new FormDeactivate())
            {
                form.Show();
                form.Controls.OfType<Button>().Single(b => b.Text == "Deactivate").PerformClick();

                Assert.Equal("The licence could not be deactivated.", form.Controls.OfType<Label>().Single().Text);
                Assert.False(form.Controls.OfType<TextBox>().Single().Visible);
            }
        }

        [Fact]
        public void ProductKey_FormatIsChecked_AndTheKeyIsRefused()
        {
            using (var form = new FormProductKey())
            {
                form.Show();
                TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                Button next = form.Controls.OfType<Button>().Single();
                Label answer = form.Controls.OfType<Label>().Last();

                boxes[0].Text = "abc12$";
                Assert.False(next.Enabled);
                Assert.StartsWith("A product key holds", answer.Text);

                boxes[0].Text = "abc123-def456-ghi789";
                Assert.Equal(new[] { "ABC123", "DEF456", "GHI789" }, boxes.Select(b => b.Text));
                Assert.True(next.Enabled);

                next.PerformClick();
                Assert.Equal("The product key was not accepted (Fail).", answer.Text);
                Assert.Equal(DialogResult.None, form.DialogResult);
            }
        }

        [Fact]
        public void OwnerInfo_NeedsACountryTheRequiredFieldsAndMatchingEmails()
        {
            using (var form = new FormOwnerInfo())
            {
                form.Show();
                TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                ComboBox countries = form.Controls.OfType<ComboBox>().Single();
                NextArrow next = form.Controls.OfType<NextArrow>().Single();

                string[] values = { "Fleet Co", "Ann Lee", "1 Main St", "", "Springfield", "", "12345", "", "ann@fleet.example", "ANN@fleet.example " };
                for (int i = 0; i < boxes.Length; i++) boxes[i].Text = values[i];
                Assert.False(next.Enabled);

                countries.SelectedIndex = countries.FindStringExact("Germany");
                Assert.Equal("DE", form.CountryCode);
                Assert.True(next.Enabled);

                boxes[9].Text = "other@fleet.example";
                Assert.False(next.Enabled);
                Assert.Equal("The two emails differ.", form.Controls.OfType<Label>().Single(l => l.Text.Length > 0 && l.Text.StartsWith("The two")).Text);
            }
        }
    }
}
