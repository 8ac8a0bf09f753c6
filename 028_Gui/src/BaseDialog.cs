using System.ComponentModel;
using System.Windows.Forms;

internal class BaseDialog : Form, IDialogHost
{
    protected readonly IDialogHost host;
    private IContainer components;
    protected PictureBox LogoBox;
    protected TableLayoutPanel LayoutPanel;
    protected internal Button OkButton;
}
