namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewLogin : WizardView
    {
        private char _enterCharacter;
        private bool _emailInvalid;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbSerial;
        private System.Windows.Forms.TextBox tbSerial;
        private System.Windows.Forms.Label lbType;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.Label lbLine;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.LinkLabel linkLabelForgotPassword;
        private Controls.ControlBusyAnimation controlBusyAnimationSignup;
        private System.Windows.Forms.Label lbComment;
        private System.Windows.Forms.LinkLabel linkLabelSignup;
        private System.Windows.Forms.LinkLabel linkLabelSSO;
        private System.Windows.Forms.ToolTip toolTipEmail;
        private System.Windows.Forms.Button btnClearserial;
        private System.Windows.Forms.TextBox tbName;
    }
}
