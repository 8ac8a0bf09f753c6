using System.Drawing;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    public static class DeactivationWizard
    {
        private static Image _logoImage;

        /// <summary>
        /// This will set the path to a bitmap that will be displayed in the upper right corner of the wizard.
        /// Must be called before attempting to launch the wizard.
        /// </summary>
        public static string LogoPath
        {
            set { _logoImage = Image.FromFile(value); }
        }

        /// <summary>
        /// Current logo.
        /// </summary>
        internal static Image LogoImage
        {
            get
            {
                return _logoImage;
            }
        }

        /// <summary>
        /// The current application form title.
        /// </summary>
        internal static string FormCaption { get; }
    }
}
