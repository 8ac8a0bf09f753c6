namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewInformation : WizardView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbDescription;
    }
}
