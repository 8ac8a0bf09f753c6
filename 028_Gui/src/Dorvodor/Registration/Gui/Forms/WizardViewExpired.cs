namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewExpired : FormRenew
    {
        private System.ComponentModel.IContainer components;
        private string _description;

        /// <summary>
        /// The renew page, telling that the licence has expired.
        /// </summary>
        public WizardViewExpired(string description)
        {
            _description = description;
            Text = "Licence Expired: " + _description;
        }
    }
}
