using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows.Navigation;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class RepairConnectMarketingViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Constants and Fields

        /// <summary>
        /// HTML file.
        /// </summary>
        const string FILE_NAME = @"RepairConnect\RepairConnect HTML Marketing Page.html";

        /// <summary>
        /// Target URI.
        /// </summary>
        Uri uri;

        /// <summary>
        /// URI command.
        /// </summary>
        private RelayCommand<NavigatingCancelEventArgs> uriChangeCommand;

        #endregion

        /// <summary>
        /// Shows the marketing page installed beside the program; links it holds open in the user's browser.
        /// </summary>
        public RepairConnectMarketingViewModel()
        {
            this.uri = new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILE_NAME));
            this.uriChangeCommand = new RelayCommand<NavigatingCancelEventArgs>(e =>
            {
                if (e.Uri != null && !e.Uri.IsFile)
                {
                    e.Cancel = true;
                    System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
                }
            });
        }

        #region Properties

        /// <summary>
        /// Gets or sets the target URI.
        /// </summary>
        public Uri Uri
        {
            get
            {
                return this.uri;
            }
            set
            {
                this.uri = value;
            }
        }

        /// <summary>
        /// Gets the relay command to intercept the web browser event.
        /// </summary>
        public RelayCommand<NavigatingCancelEventArgs> WebBrowserNavigatingCommand
        {
            get
            {
                return this.uriChangeCommand;
            }
        }

        #endregion
    }
}
