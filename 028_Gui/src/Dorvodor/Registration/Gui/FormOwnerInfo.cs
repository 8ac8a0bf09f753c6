using System.Linq;
using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormOwnerInfo : WizardView
    {
        #region Static Fields and Constants

        /// <summary>
        /// Default right margin for layout.
        /// </summary>
        private const int RIGHT_MARGIN = 12;

        /// <summary>
        /// Collection of country list.
        /// </summary>
        private readonly CountrySelection _countrySelection;

        #endregion

        public FormOwnerInfo()
        {
            _countrySelection = new CountrySelection();
            InitializeComponent();
            Load += (s, e) =>
            {
                _countryComboBox.SelectedIndex = -1; // the owner chooses the country
                Field_Changed(this, System.EventArgs.Empty);
            };
        }

        /// <summary>The ISO code of the selected country, null when none is selected.</summary>
        internal string CountryCode => (string)_countryComboBox.SelectedValue;

        /// <summary>
        /// Next leads on once a country is selected, the required fields are filled and the two emails match.
        /// </summary>
        private void Field_Changed(object sender, System.EventArgs e)
        {
            bool required = new[] { _textBox1, _textBox2, _textBox3, _textBox5, _textBox7, _textBox9 }.All(t => t.Text.Trim().Length > 0);
            bool emailsMatch = string.Equals(_textBox9.Text.Trim(), _textBox10.Text.Trim(), System.StringComparison.OrdinalIgnoreCase);
            _label12.Text = required && !emailsMatch ? "The two emails differ." : string.Empty;
            _nextArrow.Enabled = required && emailsMatch && _countryComboBox.SelectedIndex >= 0;
        }

        private void NextArrow_Click(object sender, System.EventArgs e)
        {
            if (!_nextArrow.Enabled)
            {
                return;
            }

            Api.Model.User user = Api.Model.User.Instance;
            if (user != null)
            {
                user.CompanyName = _textBox1.Text.Trim();
                user.FullName = _textBox2.Text.Trim();
                user.Address = _textBox3.Text.Trim();
                user.Address2 = _textBox4.Text.Trim();
                user.City = _textBox5.Text.Trim();
                user.Region = _textBox6.Text.Trim();
                user.PostalCode = _textBox7.Text.Trim();
                user.PhoneNumber = _textBox8.Text.Trim();
                user.Email = _textBox9.Text.Trim();
                user.CountryCode = CountryCode;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
