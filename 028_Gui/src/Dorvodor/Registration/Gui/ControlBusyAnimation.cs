using System.Drawing;
using System.Windows.Forms;
namespace Dorvodor.Registration.Gui
{
    /// <summary>
    /// Simple busy indicator.
    /// </summary>
    internal partial class ControlBusyAnimation : Control
    {
        #region Static Fields and Constants

        /// <summary>
        /// Size of a single image cell.
        /// </summary>
        private Size _cellSize;


        /// <summary>
        /// Col count of animation frames.
        /// </summary>
        private int _colCount;


        /// <summary>
        /// Aggregated animation frame.
        /// </summary>
        private Bitmap _frames;

        #endregion

        #region Instance Fields

        /// <summary>
        /// Frame indicator for the animation.
        /// </summary>
        private volatile int _currentFrame;

        #endregion

        #region Instance Methods

        /// <summary>
        /// Updates control content.
        /// </summary>
        private void Update()
        {
            _currentFrame = (_currentFrame + 1) % _colCount;
            Invalidate();
        }

        #endregion
    }
}
