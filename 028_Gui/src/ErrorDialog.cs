/*
 * Error dialog built on BaseDialog. A bold title, a wrapping message and a hidden spinner go into
 * the layout panel, and a Retry button sits left of OK. The caller tells the two buttons apart by
 * DialogResult, Retry or OK, and the title also becomes the window caption.
 */
using System.Windows.Forms;

internal sealed class ErrorDialog : BaseDialog
{
    private Button actionButton;
    private Label titleLabel;
    private Label messageLabel;
    private Dorvodor.Registration.Gui.ControlBusyAnimation spinner;

    /// <summary>Tells of a refusal or a fault; OK leaves it, the action button (Retry) asks to try again.</summary>
    public ErrorDialog(Dorvodor.Registration.Gui.Forms.IWizardView host, string title, string message) : base(host)
    {
        titleLabel = new Label { Text = title, AutoSize = true, Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold) };
        // A width limit of 280 with height 0 wraps the text inside the panel and lets the label
        // grow downward.
        messageLabel = new Label { Text = message, AutoSize = true, MaximumSize = new System.Drawing.Size(280, 0) };
        spinner = new Dorvodor.Registration.Gui.ControlBusyAnimation { Size = new System.Drawing.Size(24, 24), Visible = false };
        actionButton = new Button { Text = "Retry", Location = new System.Drawing.Point(206, 184), DialogResult = DialogResult.Retry };
        LayoutPanel.Controls.AddRange(new Control[] { titleLabel, messageLabel, spinner });
        Controls.Add(actionButton);
        Text = title;
    }
}
