/*
 * A renew page with a web browser, a Renew button, a busy animation, a silent flag and a refresh
 * interval of 3000.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewRenew : WizardView
    {
        private bool _useSilent;
        private const int RefreshInterval = 3000;
        private System.ComponentModel.IContainer components;
        private Controls.ControlBusyAnimation controlBusyAnimation1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Button btnRenew;
    }
}
