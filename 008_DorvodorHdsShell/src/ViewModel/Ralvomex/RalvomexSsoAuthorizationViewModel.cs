using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities.Ralvomex;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Services.Ralvomex;

namespace Dorvodor.Hds.Shell.ViewModel.Ralvomex
{ 
    public partial class RalvomexSsoAuthorizationViewModel : ViewModelBase
    {
        private readonly IRalvomexOemAppUpdateService ralvomexOemAppUpdateService;
        private readonly IRalvomexConfigurationService ralvomexConfigurationService;
        private readonly IMirabexWebService mirabexWebService;
        private readonly ILogService logService;

        private ICommand _loadWindowCommand;

        private bool? _isCloseWindow = null;

        private string _userName;
        private RalvomexSsoClientConfig _ralvomexSsoClientConfig;

        /// <summary>
        /// Fires when the user authenticated event is handled and includes the user's ID.
        /// </summary>
        public event EventHandler<RalvomexIdEventArgs> IdRetrieved;

        /// <summary>
        ///  Gets the command that loads the logic for Navigating.
        /// </summary>
        public ICommand LoadWindowCommand
        {
            get
            {
                return _loadWindowCommand;
            }
        }

        /// <summary>
        /// Gets or sets whether the window should be closed.
        /// </summary>
        public bool? IsCloseWindow
        {
            get
            {
                return _isCloseWindow;
            }
            set
            {
                _isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        /// <summary>
        /// Gets the Sso Dialog Window Title
        /// </summary>
        public string Title { get { return GetConfigValue("title"); } }

        /// <summary>
        /// Gets the Sso Dialog Window HTML Header Label
        /// </summary>
        public string HeaderText { get { return GetConfigValue("headertext"); } }

        /// <summary>
        /// Callback to fire the IdRetrieved event with the user's ID read from the document.
        /// </summary>
        public void UserAuthenticated(System.Windows.Forms.HtmlDocument document)
        {
            string userId = document.GetElementById("commission_id").GetAttribute("value");
            EventHandler<RalvomexIdEventArgs> handler = IdRetrieved;
            if (handler != null)
                handler(this, new RalvomexIdEventArgs(userId));
        }

    }
}
