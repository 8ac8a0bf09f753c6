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
        public void Run_WalksThePagesToTheLoginRefusal()
        {
            var walk = new System.Collections.Generic.List<string>();
            string loginAnswer = null, error = null, loginEnabled = null;
            using (Display.Answer(form =>
            {
                walk.Add(form.GetType().Name);
                switch (form)
                {
                    case FormWelcome _:
                    case FormLanguage _:
                        Display.Click(Display.All<NextArrow>(form).Single());
                        break;
                    case Forms.WizardViewLogin _:
                        Button login = Display.One<Button>(form, "Login");
                        loginEnabled = "" + login.Enabled;
                        Display.All<TextBox>(form).ElementAt(1).Text = "ann@fleet.example";
                        loginEnabled += login.Enabled;
                        Display.All<TextBox>(form).ElementAt(2).Text = "secret";
                        loginEnabled += login.Enabled;
                        Display.One<Button>(form, "Login").PerformClick();
                        loginAnswer = Display.All<Label>(form).Single(l => l.Text.StartsWith("The login")).Text + Display.One<Button>(form, "Next").Enabled;
                        Display.One<LinkLabel>(form, "Create an account").Links[0].Visited = false;
                        typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(Display.One<LinkLabel>(form, "Create an account"), new object[] { new LinkLabelLinkClickedEventArgs(null) });
                        form.Close();
                        break;
                    case BrowserDialog _:
                        form.Close();
                        break;
                    case ErrorDialog _:
                        error = form.Text;
                        form.Close();
                        break;
                }
            }))
            {
                RegistrationWizard.Initialize(1, new Version(1, 0));
                ulong clientCode = 42;
                Assert.False(RegistrationWizard.Run(ref clientCode));
            }

            Assert.Equal(new[] { "FormWelcome", "FormLanguage", "WizardViewLogin", "BrowserDialog", "ErrorDialog" }, walk);
            Assert.Equal("FalseFalseTrue", loginEnabled); // only with both the email and the password
            Assert.Equal("The login was refused.False", loginAnswer);
            Assert.Equal("Not registered", error);
        }

        [Fact]
        public void Deactivate_EndsInTheRefusal()
        {
            string answer = null;
            using (Display.Answer(form =>
            {
                Display.One<Button>(form, "Deactivate").PerformClick();
                answer = form.Controls.OfType<Label>().Single().Text + form.Controls.OfType<TextBox>().Single().Visible;
                form.Close();
            }))
            {
                RegistrationWizard.Deactivate();
            }
            Assert.Equal("The licence could not be deactivated.False", answer);
            Assert.False(RegistrationAccess.ReleaseSoftwareLicense());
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

                foreach (TextBox box in boxes) box.Text = string.Empty;
                boxes[0].Focus();
                foreach (char typed in "abc123def456ghi789") ((TextBox)form.ActiveControl).SelectedText = typed.ToString();
                Assert.Equal(new[] { "ABC123", "DEF456", "GHI789" }, boxes.Select(b => b.Text.ToUpperInvariant()));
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
