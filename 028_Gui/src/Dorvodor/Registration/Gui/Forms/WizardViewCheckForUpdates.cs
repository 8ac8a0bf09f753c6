/*
 * A renew page that also holds update results from the API.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewCheckForUpdates : WizardViewRenew
    {
        private Api.UpdateResults _updateResults;
        private System.ComponentModel.IContainer components;
    }
}
