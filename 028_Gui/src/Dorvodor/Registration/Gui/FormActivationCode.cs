using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormActivationCode : WizardView
    {
        #region Static Fields and Constants
        private const int MAX_LABEL_WIDTH = 5;
        #endregion

        #region Instance Fields
        private readonly string _activationCode;
        #endregion

        /// <summary>
        /// The client challenge code to send for an activation code, and the entry of the activation code received.
        /// </summary>
        public FormActivationCode(string activationCode = null)
        {
            _activationCode = activationCode;
            InitializeComponent();
            _textBox1.Text = RegistrationAccess.ClientChallengCode.ToString();
            _textBox2.Text = _activationCode ?? string.Empty;
        }

        /// <summary>
        /// Activates with the code entered; Next leads on only when the code is valid.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e)
        {
            if (RegistrationAccess.IsActivationCodeValid(_textBox2.Text.Trim()))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                _label3.Text = "The activation code was not accepted.";
            }
        }

        /// <summary>
        /// Opens the registration information with the challenge code, to print.
        /// </summary>
        private void Button2_Click(object sender, System.EventArgs e)
        {
            using (var info = new FormRegistrationInfo("Client challenge code: " + _textBox1.Text))
            {
                info.ShowDialog(this);
            }
        }

    }
}
