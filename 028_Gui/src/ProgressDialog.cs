/*
 * Progress dialog built on BaseDialog. It shows a message and a spinner, with OK disabled while
 * the job runs. Complete swaps in the outcome text, hides the spinner and enables OK. OK's state
 * follows the completed flag, which is set first.
 */
using System.ComponentModel;
using System.Windows.Forms;

internal sealed class ProgressDialog : BaseDialog
{
    private bool completed;
    private IContainer components;
    private Label messageLabel;
    private Panel contentPanel;

    /// <summary>Shows a job under way; OK closes it once the job has completed and told its outcome.</summary>
    public ProgressDialog(Dorvodor.Registration.Gui.Forms.IWizardView host, string message) : base(host)
    {
        messageLabel = new Label { Text = message, AutoSize = true, MaximumSize = new System.Drawing.Size(280, 0) };
        // The spinner sits inside contentPanel, so hiding the panel in Complete also hides the
        // spinner.
        contentPanel = new Panel { Size = new System.Drawing.Size(280, 30) };
        contentPanel.Controls.Add(new Dorvodor.Registration.Gui.ControlBusyAnimation { Size = new System.Drawing.Size(24, 24) });
        LayoutPanel.Controls.AddRange(new Control[] { messageLabel, contentPanel });
        OkButton.Enabled = false;
        Text = message;
    }

    public void Complete(string message)
    {
        completed = true;
        messageLabel.Text = message;
        contentPanel.Visible = false;
        OkButton.Enabled = completed;
    }
}
