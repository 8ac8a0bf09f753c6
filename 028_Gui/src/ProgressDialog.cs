using System.ComponentModel;
using System.Windows.Forms;

internal sealed class ProgressDialog : BaseDialog
{
    private bool completed;
    private IContainer components;
    private Label messageLabel;
    private Panel contentPanel;
}
