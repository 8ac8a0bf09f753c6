using System.Linq;
using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormProductKey : WizardView
    {
        #region Static Fields and Constants

        /// <summary>
        /// Helper class to verify entry of code.
        /// </summary>
        private static CodeEntryHelper _codeEntryHelper;

        #endregion

        #region Instance Fields

        /// <summary>
        /// This will be populated with payment dialogs as the dialog height was not setting first time showing.
        /// </summary>
        private int _dialogHeight;

        /// <summary>
        /// This will be populated with payment dialogs as the dialog width was not setting first time showing.
        /// </summary>
        private int _dialogWidth;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Get the full product key.
        /// </summary>
        private string ProductKey
        {
            get { return string.Format("{0}-{1}-{2}", _productKeyTextBox1.Text, _productKeyTextBox2.Text, _productKeyTextBox3.Text); }
        }

        #endregion

        public FormProductKey()
        {
            _codeEntryHelper = _codeEntryHelper ?? new CodeEntryHelper();
            InitializeComponent();
        }

        /// <summary>
        /// Spreads a key over the three boxes when it overflows a box (typed on or pasted), the cursor staying after the
        /// same character; Next is enabled once the key is complete and well formed, a key of other characters is refused.
        /// </summary>
        private void ProductKeyTextBox_TextChanged(object sender, System.EventArgs e)
        {
            if (_spreading)
            {
                return;
            }

            _spreading = true;
            bool wellFormed = _codeEntryHelper.SetCode(ProductKey);
            var box = (TextBox)sender;
            if (wellFormed && box.TextLength > 6)
            {
                TextBox[] boxes = { _productKeyTextBox1, _productKeyTextBox2, _productKeyTextBox3 };
                int typed = boxes.TakeWhile(b => b != box).Sum(b => b.Text.Count(char.IsLetterOrDigit)) + box.Text.Take(box.SelectionStart).Count(char.IsLetterOrDigit);
                _productKeyTextBox1.Text = _codeEntryHelper.CodeSections[0];
                _productKeyTextBox2.Text = _codeEntryHelper.CodeSections[1];
                _productKeyTextBox3.Text = _codeEntryHelper.CodeSections[2];
                box = boxes[System.Math.Min(typed / 6, 2)];
                box.Focus();
                box.SelectionStart = typed - System.Array.IndexOf(boxes, box) * 6;
            }
            _spreading = false;

            _label3.Text = wellFormed ? string.Empty : "A product key holds letters and digits only, in three groups of six.";
            _button1.Enabled = wellFormed && _codeEntryHelper.IsComplete;
        }

        /// <summary>
        /// Registers the product with the key; the answer of the registration is shown, Next leads on only on success.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e)
        {
            Api.Model.Product product = RegistrationAccess.Product;
            if (product != null)
            {
                product.Key = _codeEntryHelper.Code;
            }

            RegistrationAccess.RegisterProduct();
            RegistrationAccess.RegistrationResult result = RegistrationAccess.RegistrationResultProperty;
            if (result == RegistrationAccess.RegistrationResult.Success)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                _label3.Text = "The product key was not accepted (" + result + ").";
            }
        }

        private bool _spreading;
    }
}
