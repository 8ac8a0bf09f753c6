using System.ComponentModel;
using System.Windows.Forms;

internal class BrowserDialog : BaseDialog
{
    private bool loaded;

    private bool navigating;
    private IContainer components;
    private SpinnerControl spinner;
    private WebBrowser browser;
    private Button closeButton;
}
