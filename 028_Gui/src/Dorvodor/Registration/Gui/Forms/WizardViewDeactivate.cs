/*
 * A wizard page with a Deactivate button, two step labels and a busy animation.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewDeactivate : WizardView
    {
        private System.Windows.Forms.Button btnDeactivate;
        private System.Windows.Forms.Label lbStep1;
        private System.Windows.Forms.Label lbStep2;
        private Controls.ControlBusyAnimation controlBusyAnimation1;
    }
}
