/*
 * A borderless splash form that shows a logo, a description, an error line and four small dots.
 * When the form is shown it animates once and starts a 250 ms DispatcherTimer. Each tick shifts
 * the four-colour palette one dot along and copies the current error message into the second
 * label. Closing the form stops the timer. GetView returns the view passed to the constructor,
 * which may be null.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal partial class SplashScreen : System.Windows.Forms.Form, IWizardView
    {
        /// <summary>
        /// May be null; SplashScreenDeactivation passes null here.
        /// </summary>
        protected readonly IWizardView _view;

        private string _description;

        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher of the thread that built the form, so
        /// Animate can change the controls directly.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _timerClock;

        private string _errorMessage;

        private System.Collections.Generic.List<System.Drawing.Color> _birdsDawnPalette;

        private int _birdsDawnIndex;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.Label lbDescription2;
        private System.Windows.Forms.PictureBox pictureLogo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;

        /// <summary>
        /// Write-only; the new text appears at the next Animate, which is at most one tick (250 ms)
        /// later.
        /// </summary>
        protected string ErrorMessage { set { _errorMessage = value; } }

        /// <summary>
        /// Reads and writes the label directly; _description only sets the label's first text.
        /// </summary>
        protected string MainDescription { get => lbDescription.Text; set => lbDescription.Text = value; }

        /// <summary>
        /// The logo, the description, a line for an error and four dots that take the colours of the palette in turn.
        /// </summary>
        public SplashScreen(IWizardView view, string description)
        {
            _view = view;
            _description = description;
            // Four colours, one per dot; Animate reads the list by index modulo its count, so the
            // count must not be zero.
            _birdsDawnPalette = new System.Collections.Generic.List<System.Drawing.Color> { System.Drawing.Color.LightGray, System.Drawing.Color.SteelBlue, System.Drawing.Color.RoyalBlue, System.Drawing.Color.Navy };
            components = new System.ComponentModel.Container();
            pictureLogo = new System.Windows.Forms.PictureBox { Image = DeactivationWizard.LogoImage, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(60, 50), SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom };
            lbDescription = new System.Windows.Forms.Label { Text = _description, Location = new System.Drawing.Point(84, 12), Size = new System.Drawing.Size(280, 24) };
            lbDescription2 = new System.Windows.Forms.Label { Location = new System.Drawing.Point(84, 40), Size = new System.Drawing.Size(280, 24) };
            pictureBox1 = new System.Windows.Forms.PictureBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            // The dots start after the description labels; left is increased before each use, so
            // the first dot does not sit at 84.
            int left = 84;
            foreach (var dot in new[] { pictureBox1, pictureBox2, pictureBox3, pictureBox4 })
            {
                // Each dot is placed at 16 pixels past the previous one, giving x = 100, 116, 132
                // and 148 at y = 72, each 10 by 10.
                dot.SetBounds(left += 16, 72, 10, 10);
            }
            Controls.AddRange(new System.Windows.Forms.Control[] { pictureLogo, lbDescription, lbDescription2, pictureBox1, pictureBox2, pictureBox3, pictureBox4 });
            ClientSize = new System.Drawing.Size(384, 96);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            _timerClock = new System.Windows.Threading.DispatcherTimer { Interval = System.TimeSpan.FromMilliseconds(250) };
            _timerClock.Tick += (s, e) => Animate();
            // Animate runs once before the timer starts, so the dots are coloured at once rather
            // than after the first 250 ms.
            Shown += (s, e) => { Animate(); _timerClock.Start(); };
            FormClosed += (s, e) => _timerClock.Stop();
        }

        public IWizardView GetView() => _view;

        /// <summary>Moves the palette one dot on; shows the error, if any.</summary>
        private void Animate()
        {
            // The index advances before painting; with four colours it runs 1, 2, 3, 0, 1 and so
            // on.
            _birdsDawnIndex = (_birdsDawnIndex + 1) % _birdsDawnPalette.Count;
            var dots = new[] { pictureBox1, pictureBox2, pictureBox3, pictureBox4 };
            for (int i = 0; i < dots.Length; i++)
            {
                // Each dot takes the colour one place further on. With index 1, the dots become
                // SteelBlue, RoyalBlue, Navy and LightGray, so the colours appear to move one dot
                // per tick.
                dots[i].BackColor = _birdsDawnPalette[(_birdsDawnIndex + i) % _birdsDawnPalette.Count];
            }
            lbDescription2.Text = _errorMessage;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
