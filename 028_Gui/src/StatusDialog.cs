using System.ComponentModel;
using System.Windows.Forms;

internal sealed class StatusDialog : BaseDialog
{
    private IContainer components;
    private Label statusLabel;

    /// <summary>Tells what the wizard is doing while it works; it has nothing to answer.</summary>
    public StatusDialog(Dorvodor.Registration.Gui.Forms.IWizardView host, string status) : base(host)
    {
        statusLabel = new Label { Text = status, AutoSize = true };
        LayoutPanel.Controls.Add(statusLabel);
        OkButton.Visible = false;
        Text = status;
    }
}
