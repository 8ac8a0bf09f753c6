/*
 * Hosts a Windows Forms WebBrowser inside a WPF window to run a browser sign-in, and hands the
 * page to the view model once a loaded document contains an element with the id commission_id. The
 * window's title, header text and dialog result are bound to the view model. On Loaded the view
 * model's load command runs before the browser navigates to the portal, and the browser is
 * disposed when the window closes. A busy indicator shows from each navigation start until a
 * document completes.
 */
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

        /// <summary>
        /// Signs in on the portal in a browser; the customer's identity pages may come between. The page that
        /// carries the user's id ends the sign-in.
        /// </summary>
        public RalvomexSsoAuthorizationView()
        {
            InitializeComponent();
            SetBinding(TitleProperty, "Title");
            textBlockBack.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "HeaderText");
            SetBinding(Helper.DialogResultDependencyProperty.DialogResultProperty, "IsCloseWindow");
            // Script errors raised by the visited pages are suppressed, so no script-error dialogs
            // interrupt the sign-in.
            _webBrowser = new System.Windows.Forms.WebBrowser { ScriptErrorsSuppressed = true };
            windowsFormsHost.Child = _webBrowser;
            _webBrowser.Navigating += (s, e) => busyIndicator.Visibility = Visibility.Visible;
            _webBrowser.DocumentCompleted += OnDocumentCompleted;
            Loaded += (s, e) =>
            {
                ViewModel.LoadWindowCommand.Execute(null);
                _webBrowser.Navigate(SSO_URI);
            };
            Closed += (s, e) => _webBrowser.Dispose();
        }

        private void OnDocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            busyIndicator.Visibility = Visibility.Collapsed;
            // DocumentCompleted can fire once per frame, and e.Url is the address of the document
            // that just finished.
            var url = e.Url.ToString();
            // Documents from the customer's identity pages are passed over, so only pages outside
            // these two prefixes can end the sign-in.
            if (url.StartsWith(FTL_URI) || url.StartsWith(FTL_PWC_URI))
            {
                return;
            }
            // Document may be null; a page without an element whose id is commission_id does
            // nothing and the window waits for the next navigation.
            if (_webBrowser.Document?.GetElementById("commission_id") != null)
            {
                ViewModel.UserAuthenticated(_webBrowser.Document);
            }
        }
    }
}
