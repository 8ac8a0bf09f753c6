namespace Dorvodor.Registration.Gui.Forms
{
    internal partial class SplashScreen : System.Windows.Forms.Form, IWizardView
    {
        protected readonly IWizardView _view;

        private string _description;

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

        protected string ErrorMessage { set { _errorMessage = value; } }

        protected string MainDescription { get; set; }
    }
}
