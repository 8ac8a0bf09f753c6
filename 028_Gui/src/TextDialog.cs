using System.ComponentModel;
using System.Windows.Forms;

internal sealed class TextDialog : BrowserDialog
{
    private IContainer components;
    private string content;

    /// <summary>Shows a text (HTML) of the wizard's own, not a page of the website.</summary>
    public TextDialog(Dorvodor.Registration.Gui.Forms.IWizardView host, string content) : base(host, null)
    {
        this.content = content;
        Load += (s, e) => browser.DocumentText = this.content;
    }}
