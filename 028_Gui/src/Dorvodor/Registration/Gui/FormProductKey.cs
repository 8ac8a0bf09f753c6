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
    }
}
