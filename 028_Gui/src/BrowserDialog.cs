/*
 * A browser dialog built on BaseDialog. It removes the layout panel and logo, hides OK, and puts a
 * WebBrowser, a spinner and a Close button in a wider 584×360 window. Close returns Cancel and is
 * also triggered by Escape through CancelButton. Navigation starts on Load only when a URI was
 * passed, so subclasses that pass null fill the browser themselves.
 */
using System.ComponentModel;
using System.Windows.Forms;
using IDialogHost = Dorvodor.Registration.Gui.Forms.IWizardView;

internal class BrowserDialog : BaseDialog
{
    private bool loaded;

    private bool navigating;
    private IContainer components;
    private Dorvodor.Registration.Gui.ControlBusyAnimation spinner;
    protected WebBrowser browser;
    private Button closeButton;

    /// <summary>Shows a page of the registration website; the spinner turns until the page has loaded.</summary>
    public BrowserDialog(IDialogHost host, System.Uri uri) : base(host)
    {
        components = new Container();
        browser = new WebBrowser { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(560, 300) };
        spinner = new Dorvodor.Registration.Gui.ControlBusyAnimation { Location = new System.Drawing.Point(12, 324), Size = new System.Drawing.Size(24, 24), Visible = false };
        closeButton = new Button { Text = "Close", Location = new System.Drawing.Point(497, 324), DialogResult = DialogResult.Cancel };
        Controls.Remove(LayoutPanel);
        Controls.Remove(LogoBox);
        OkButton.Visible = false;
        Controls.AddRange(new Control[] { browser, spinner, closeButton });
        CancelButton = closeButton;
        ClientSize = new System.Drawing.Size(584, 360);
        // One chained assignment sets loaded to true, then sets navigating and the spinner's
        // visibility to false.
        browser.DocumentCompleted += (s, e) => spinner.Visible = navigating = !(loaded = true);
        Load += (s, e) =>
        {
            if (uri != null)
            {
                spinner.Visible = navigating = true;
                browser.Navigate(uri);
            }
        };
    }
}
