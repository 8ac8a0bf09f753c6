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

    }
}
