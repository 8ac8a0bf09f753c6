using Dorvodor.Hds.Shell.ViewModel.Ralvomex;
using System.Windows;

namespace Dorvodor.Hds.Shell.View.Ralvomex
{
    /// <summary>
    /// Interaction logic for RalvomexSsoAuthorizationView.xaml
    /// </summary>
    public partial class RalvomexSsoAuthorizationView : Window
    {
        private const string SSO_URI = @"https://portal.vendor.example/SSO/Authorization.aspx";
        private const string FTL_PWC_URI = @"https://login.customer.example/siteminderagent/forms/loginPWC.fcc";
        private const string FTL_URI = @"https://idp.customer.example";

        private System.Windows.Forms.WebBrowser _webBrowser;

        private RalvomexSsoAuthorizationViewModel ViewModel
        {
            get { return (RalvomexSsoAuthorizationViewModel)DataContext; }
        }
    }
}
