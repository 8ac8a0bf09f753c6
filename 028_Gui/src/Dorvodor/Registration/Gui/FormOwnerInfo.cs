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
    }
}
