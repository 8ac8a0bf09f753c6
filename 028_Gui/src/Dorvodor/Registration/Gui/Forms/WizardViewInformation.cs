/*
 * A wizard page titled Information that shows one description.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewInformation : WizardView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbDescription;

        public WizardViewInformation(string description)
        {
            // AutoSize with a maximum width of 280 and a height of 0 makes the label wrap at 280
            // pixels and grow as tall as the text needs.
            lbDescription = new System.Windows.Forms.Label { Text = description, AutoSize = true, MaximumSize = new System.Drawing.Size(280, 0) };
            tableLayoutMain.Controls.Add(lbDescription);
            Text = "Information";
        }
    }
}
