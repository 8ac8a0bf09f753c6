/*
 * A login page built on WizardView. It shows this computer's tool ID, email and password boxes, a
 * Login button, and links that open registration pages in a BrowserDialog. Login stays disabled
 * until the trimmed email matches a simple address pattern and the password is not empty; pressing
 * Enter in the password box presses Login. Login copies the credentials into the shared User
 * instance and calls AuthenticateUser. Next is enabled only when that call returns 0, so the
 * wizard cannot move on without an accepted login.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewLogin : WizardView
    {
        private char _enterCharacter;
        private bool _emailInvalid;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbSerial;
        private System.Windows.Forms.TextBox tbSerial;
        private System.Windows.Forms.Label lbType;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.Label lbLine;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.LinkLabel linkLabelForgotPassword;
        private ControlBusyAnimation controlBusyAnimationSignup;
        private System.Windows.Forms.Label lbComment;
        private System.Windows.Forms.LinkLabel linkLabelSignup;
        private System.Windows.Forms.LinkLabel linkLabelSSO;
        private System.Windows.Forms.ToolTip toolTipEmail;
        private System.Windows.Forms.Button btnClearserial;
        private System.Windows.Forms.TextBox tbName;

        /// <summary>
        /// The tool id of this computer, the account's email and password, Login, and the links to sign up, to recover the
        /// password and to sign on through the registration website.
        /// </summary>
        public WizardViewLogin()
        {
            // In KeyPress, the Enter key arrives as a carriage return.
            _enterCharacter = '\r';
            // Starts as true so Login stays disabled until the email box has been edited into a
            // valid address.
            _emailInvalid = true;
            components = new System.ComponentModel.Container();
            lbSerial = new System.Windows.Forms.Label { Text = "Tool ID:", AutoSize = true };
            // Filled from the registration API and read-only, so the user cannot type over it.
            tbSerial = new System.Windows.Forms.TextBox { Text = Api.RegistrationAccess.ToolId, ReadOnly = true, Width = 200 };
            btnClearserial = new System.Windows.Forms.Button { Text = "Clear" };
            lbType = new System.Windows.Forms.Label { Text = "Email:", AutoSize = true };
            tbName = new System.Windows.Forms.TextBox { Width = 200 };
            lbPassword = new System.Windows.Forms.Label { Text = "Password:", AutoSize = true };
            tbPassword = new System.Windows.Forms.TextBox { Width = 200, UseSystemPasswordChar = true };
            btnLogin = new System.Windows.Forms.Button { Text = "Login", Enabled = false };
            controlBusyAnimationSignup = new ControlBusyAnimation { Size = new System.Drawing.Size(24, 24), Visible = false };
            lbComment = new System.Windows.Forms.Label { AutoSize = true, MaximumSize = new System.Drawing.Size(280, 0) };
            lbLine = new System.Windows.Forms.Label { AutoSize = true };
            linkLabelSignup = new System.Windows.Forms.LinkLabel { Text = "Create an account", AutoSize = true };
            linkLabelForgotPassword = new System.Windows.Forms.LinkLabel { Text = "Forgot the password?", AutoSize = true };
            linkLabelSSO = new System.Windows.Forms.LinkLabel { Text = "Sign on through the website", AutoSize = true };
            toolTipEmail = new System.Windows.Forms.ToolTip(components);
            tableLayoutMain.Controls.AddRange(new System.Windows.Forms.Control[] { lbSerial, tbSerial, btnClearserial, lbType, tbName, lbPassword, tbPassword, btnLogin, controlBusyAnimationSignup, lbComment, lbLine, linkLabelSignup, linkLabelForgotPassword, linkLabelSSO });
            // Next stays disabled until Login sets it from the authentication result.
            btnNext.Enabled = false;
            Text = "Login";

            btnClearserial.Click += (s, e) => tbSerial.Clear();
            tbName.TextChanged += (s, e) =>
            {
                _emailInvalid = !System.Text.RegularExpressions.Regex.IsMatch(tbName.Text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
                // An empty string removes the hint once the address is valid.
                toolTipEmail.SetToolTip(tbName, _emailInvalid ? "Enter the email of the account." : string.Empty);
                // Both conditions are checked again here and in the password handler, because
                // either box may be the one that changes.
                btnLogin.Enabled = !_emailInvalid && tbPassword.TextLength > 0;
            };
            tbPassword.TextChanged += (s, e) => btnLogin.Enabled = !_emailInvalid && tbPassword.TextLength > 0;
            tbPassword.KeyPress += (s, e) =>
            {
                if (e.KeyChar == _enterCharacter)
                {
                    // Going through the button makes Enter follow the same path as a click on
                    // Login.
                    btnLogin.PerformClick();
                }
            };
            btnLogin.Click += (s, e) => Login();
            linkLabelSignup.LinkClicked += (s, e) => Browse(Api.RegistrationAccess.CreateAccount);
            linkLabelForgotPassword.LinkClicked += (s, e) => Browse(Api.RegistrationAccess.RecoverPassword);
            linkLabelSSO.LinkClicked += (s, e) => Browse(Api.RegistrationAccess.RegistrationWebsite);
        }

        /// <summary>
        /// Authenticates the account; Next leads on only once the login is accepted.
        /// </summary>
        private void Login()
        {
            // If Instance is null, the credentials are not stored, but authentication still runs.
            Api.Model.User user = Api.Model.User.Instance;
            if (user != null)
            {
                user.Username = tbName.Text.Trim();
                user.Password = tbPassword.Text;
            }
            // The busy animation is shown only while AuthenticateUser runs on this thread, and
            // hidden as soon as it returns.
            controlBusyAnimationSignup.Visible = true;
            // Only a result of 0 counts as accepted; any other value is treated as a refusal.
            bool accepted = Api.RegistrationAccess.AuthenticateUser() == 0;
            controlBusyAnimationSignup.Visible = false;
            lbComment.Text = accepted ? "Logged in." : "The login was refused.";
            // A later refused login disables Next again, so Next always reflects the latest
            // attempt.
            btnNext.Enabled = accepted;
        }

        private void Browse(System.Uri uri)
        {
            // The using block disposes the dialog once the modal showing ends.
            using (var browser = new BrowserDialog(this, uri))
            {
                browser.ShowDialog(this);
            }
        }
    }
}
