using System.Windows.Forms;

internal sealed class ErrorDialog : BaseDialog
{
    private Button actionButton;
    private Label titleLabel;
    private Label messageLabel;
    private SpinnerControl spinner;
}
