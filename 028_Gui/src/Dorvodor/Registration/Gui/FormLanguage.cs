/*
 * Offers one radio button per culture name passed in, labelled with that culture's native name and
 * tagged with its name. Next stores the checked culture in RegistrationAccess and makes it the UI
 * culture of the current thread.
 */
using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormLanguage : WizardView
    {
        #region Static Fields and Constants

        private const int RIGHT_MARGIN = 12;
        private const int BOTTOM_MARGIN = 12;
        private const int SECTION_PADDING = 24;
        private const int MAX_LABEL_WIDTH = 500;

        #endregion

        #region Instance Fields

        private bool _disposed;

        #endregion

        /// <summary>
        /// One choice per language (culture names), the current one checked.
        /// </summary>
        public FormLanguage(params string[] languages)
        {
            InitializeComponent();
            int top = 0;
            foreach (string language in languages)
            {
                // An unknown culture name makes GetCultureInfo throw here.
                var culture = System.Globalization.CultureInfo.GetCultureInfo(language);
                // Choices are stacked 24 pixels apart, each 250 pixels wide. Only the first choice
                // (top 0) starts checked. For example, with "en" and "fr", English sits at 0 and
                // is checked, and French sits at 24.
                var choice = new RadioButton { Text = culture.NativeName, Tag = culture.Name, Location = new System.Drawing.Point(0, top), Width = MAX_LABEL_WIDTH / 2, Checked = top == 0 };
                _panel1.Controls.Add(choice);
                top += SECTION_PADDING;
            }
        }

        /// <summary>The culture name of the checked language.</summary>
        internal string Language => (string)System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<RadioButton>(_panel1.Controls), r => r.Checked).Tag;

        private void NextArrow_Click(object sender, System.EventArgs e)
        {
            // The API gets the language first. The thread culture change that follows affects only
            // forms built afterwards, not the pages already open.
            Dorvodor.Registration.Api.RegistrationAccess.Language = Language;
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(Language);
            DialogResult = DialogResult.OK;
        }
    }
}
