namespace Dorvodor.Registration.Gui.Forms
{
    internal partial class WizardView : System.Windows.Forms.Form, IWizardView
    {
        protected readonly IWizardView _view;
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.PictureBox pictureLogo;
        protected System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        protected internal System.Windows.Forms.Button btnNext;
    }
}
