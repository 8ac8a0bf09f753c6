using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Window that shows a licence notice: its text, the partner line and the web site.
/// </summary>
internal class NoticeWindowBase : Window
{
    private readonly TextBlock _licenseText = new TextBlock { TextWrapping = TextWrapping.Wrap };
    private readonly TextBlock _partnerName = new TextBlock();
    private readonly TextBlock _webSite = new TextBlock();

    protected NoticeWindowBase()
    {
        SizeToContent = SizeToContent.WidthAndHeight;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        Content = new StackPanel { Margin = new Thickness(12), Children = { _licenseText, _partnerName, _webSite } };
    }

    public string LicenseText { get => _licenseText.Text; set => _licenseText.Text = value; }

    public string PartnerName { get => _partnerName.Text; set => _partnerName.Text = value; }

    public string WebSite { get => _webSite.Text; set => _webSite.Text = value; }
}
