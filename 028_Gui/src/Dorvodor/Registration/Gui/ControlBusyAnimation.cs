/*
 * Draws an eight-frame spinner into one strip bitmap once, then shows one 24x24 cell of it at a
 * time. A timer advances the frame every 100 ms. The timer runs only while the control is visible.
 * One full turn takes 800 ms.
 */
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

        public ControlBusyAnimation()
        {
            _colCount = 8;
            _cellSize = new Size(24, 24);
            // The strip is 8 × 24 = 192 pixels wide and 24 high, with one cell per frame.
            _frames = new Bitmap(_cellSize.Width * _colCount, _cellSize.Height);
            using (Graphics g = Graphics.FromImage(_frames))
            {
                for (int i = 0; i < _colCount; i++)
                {
                    // Cell i gets a 90-degree pie starting at i × 45 degrees, inset 2 pixels on
                    // each side. For example, cell 2 holds a 20x20 pie at x = 50 sweeping from 90
                    // to 180 degrees.
                    g.FillPie(SystemBrushes.Highlight, i * _cellSize.Width + 2, 2, _cellSize.Width - 4, _cellSize.Height - 4, i * 45, 90);
                }
            }
            components = new System.ComponentModel.Container();
            // Creating the timer in the container lets components.Dispose release it.
            _timer = new System.Windows.Forms.Timer(components) { Interval = 100 };
            _timer.Tick += (s, e) => Update();
            // This starts and stops ticking with visibility, so a hidden control does no
            // repainting.
            VisibleChanged += (s, e) => _timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Copies the current cell to the top-left corner. Frame 3 reads source x 72 to 96.
            e.Graphics.DrawImage(_frames, new Rectangle(Point.Empty, _cellSize), new Rectangle(_currentFrame * _cellSize.Width, 0, _cellSize.Width, _cellSize.Height), GraphicsUnit.Pixel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components.Dispose();
                _frames.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Instance Methods

        /// <summary>
        /// Updates control content.
        /// </summary>
        private void Update()
        {
            // The frame wraps from 7 back to 0. Invalidate then asks for a repaint, which goes
            // through OnPaint.
            _currentFrame = (_currentFrame + 1) % _colCount;
            Invalidate();
        }

        #endregion
    }
}
