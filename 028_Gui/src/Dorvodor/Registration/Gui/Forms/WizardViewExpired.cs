namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewExpired : WizardViewRenew
    {
        private System.ComponentModel.IContainer components;
        private string _description;
    }
}
