using System.ComponentModel;
using System.Windows.Forms;

internal sealed class StatusDialog : BaseDialog
{
    private IContainer components;
    private Label statusLabel;
}
