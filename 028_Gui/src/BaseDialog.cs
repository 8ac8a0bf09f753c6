/*
 * Base form for the wizard's dialogs. The constructor builds a logo, a one-column layout panel for
 * subclasses to fill, and an OK button, all in a fixed 384×220 dialog centred on its parent. It
 * keeps the host it is given and returns it from GetView. Subclasses add, hide or remove these
 * controls once base construction is done.
 */
using System.ComponentModel;
using System.Windows.Forms;
using IDialogHost = Dorvodor.Registration.Gui.Forms.IWizardView;

internal class BaseDialog : Form, IDialogHost
{
    protected readonly IDialogHost host;
    private IContainer components;
    protected PictureBox LogoBox;
    protected TableLayoutPanel LayoutPanel;
    protected internal Button OkButton;

    /// <summary>
    /// The logo, the layout that each dialog fills and OK (closes the dialog).
    /// </summary>
    public BaseDialog(IDialogHost host)
    {
        this.host = host;
        // Only this container is disposed explicitly; the controls are disposed with the form as
        // its children.
        components = new Container();
        LogoBox = new PictureBox { Image = Dorvodor.Registration.Gui.DeactivationWizard.LogoImage, Location = new System.Drawing.Point(312, 12), Size = new System.Drawing.Size(60, 50), SizeMode = PictureBoxSizeMode.Zoom };
        LayoutPanel = new TableLayoutPanel { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(290, 160), ColumnCount = 1 };
        OkButton = new Button { Text = "OK", Location = new System.Drawing.Point(292, 184), DialogResult = DialogResult.OK };
        Controls.AddRange(new Control[] { LogoBox, LayoutPanel, OkButton });
        OkButton.Click += (s, e) => { if (!Modal) Close(); }; // DialogResult alone closes only a modal dialog
        // Enter presses OK through AcceptButton.
        AcceptButton = OkButton;
        ClientSize = new System.Drawing.Size(384, 220);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
    }

    public IDialogHost GetView() => host;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
