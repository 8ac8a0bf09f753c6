/*
 * Arrow is a picture box that shows one of two images depending on whether it is enabled. Setting
 * EnabledImage to null disables it. An image is shown only when it matches the current enabled
 * state.
 */
using System.Drawing;

namespace Dorvodor.Registration.Gui
{
    internal partial class Arrow : System.Windows.Forms.PictureBox
    {
        private static Size _defaultSize;
        private Image _enabledImage;
        private Image _disabledImage;

        protected System.Drawing.Image EnabledImage
        {
            set
            {
                // Enabled is set before the image is chosen, so the check below sees the new
                // state.
                Enabled = value != null;
                _enabledImage = value;
                if (Enabled)
                {
                    Image = value;
                }
            }
        }

        protected Image DisabledImage
        {
            set
            {
                _disabledImage = value;
                // While enabled, the disabled image is only stored and stays hidden.
                if (!Enabled)
                {
                    Image = value;
                }
            }
        }
    }
}
