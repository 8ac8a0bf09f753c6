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
    }
}
