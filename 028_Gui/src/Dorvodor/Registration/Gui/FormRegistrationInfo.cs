using System;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal partial class FormRegistrationInfo : Form
    {
        #region Static Fields and Constants

        /// <summary>
        /// height of the form.
        /// </summary>
        private const int FORM_HEIGHT = 203;

        /// <summary>
        /// this is the secret path user can use to view the kiosk information.
        /// </summary>
        private const string KIOSK_SIGNATURE = "ABCWIabcwi123";

        /// <summary>
        /// ratio of the logo height over width
        /// </summary>
        private const float LOGO_RATIO = 1.2f;

        #endregion

        #region Instance Fields

        /// <summary>
        /// Document used for printing the activation code.
        /// </summary>
        private readonly PrintDocument _printDocument;
        /// <summary>
        /// The activation code to print out.
        /// </summary>
        private readonly StringBuilder _printPrompt;

        private float _nextPageY;
        /// <summary>
        /// top of the logo-ppart of the page for printing
        /// </summary>
        private float _pageLogoY;
        /// <summary>
        /// left of the logo-ppart of the page for printing
        /// </summary>
        private float _pageLogoL;
        #endregion

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

        public FormRegistrationInfo(string prompt)
        {
            _printPrompt = new StringBuilder(prompt);
            _printDocument = new PrintDocument();
            _printDocument.PrintPage += PrintDocument_PrintPage;
            InitializeComponent();
            _logoPictureBox.Image = DeactivationWizard.LogoImage;
            _textBox1.Text = prompt;
        }

        #region Methods

        /// <summary>
        /// Prints the logo, then the registration information below it.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            _pageLogoL = e.MarginBounds.Left;
            _pageLogoY = e.MarginBounds.Top;
            _nextPageY = _pageLogoY;
            if (_logoPictureBox.Image != null)
            {
                float width = e.MarginBounds.Width / 4f;
                e.Graphics.DrawImage(_logoPictureBox.Image, _pageLogoL, _pageLogoY, width, width / LOGO_RATIO);
                _nextPageY += width / LOGO_RATIO + 12;
            }
            e.Graphics.DrawString(_printPrompt.ToString(), _textBox1.Font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(_pageLogoL, _nextPageY, e.MarginBounds.Width, e.MarginBounds.Bottom - _nextPageY));
            e.HasMorePages = false;
        }

        /// <summary>
        /// Prints the activation code.
        /// </summary>
        private void PrintActivationCode()
        {
            if (_printDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    _printDocument.Print();
                }
                catch
                {
                    MessageBox.Show("Printing failed, check for a printer connected to the computer.",
                                    "Printing Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion
    }
}
