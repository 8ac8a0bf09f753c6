using System.ComponentModel;
using System.Windows.Forms;

internal sealed class TextDialog : BrowserDialog
{
    private IContainer components;
    private string content;
}
