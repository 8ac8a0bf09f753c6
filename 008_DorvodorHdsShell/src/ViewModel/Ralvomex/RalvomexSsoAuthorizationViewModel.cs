using System;
using System.IO;
using Dorvodor.Hds.Common;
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

        public RalvomexSsoAuthorizationViewModel(IRalvomexOemAppUpdateService ralvomexOemAppUpdateService, IRalvomexConfigurationService ralvomexConfigurationService, IMirabexWebService mirabexWebService, ILogService logService)
        {
            this.ralvomexOemAppUpdateService = ralvomexOemAppUpdateService;
            this.ralvomexConfigurationService = ralvomexConfigurationService;
            this.mirabexWebService = mirabexWebService;
            this.logService = logService;
            _loadWindowCommand = new RelayCommand(() =>
            {
                _ralvomexSsoClientConfig = RalvomexSsoClientConfig.Load(Path.Combine(Paths.CommonApplicationData, "RalvomexSsoClientConfig.xml"));
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(HeaderText));
            });
            IdRetrieved += OnIdRetrieved;
        }

        /// <summary>
        /// Keeps the suite the signed-in user belongs to, then starts the application updates and closes.
        /// </summary>
        private void OnIdRetrieved(object sender, RalvomexIdEventArgs e)
        {
            logService.WriteLine("Ralvomex suite {0} retrieved", e.SuiteId);
            ralvomexConfigurationService.Config.SuiteId = e.SuiteId;
            ralvomexConfigurationService.Save();
            ralvomexOemAppUpdateService.Start();
            IsCloseWindow = true;
        }

        private string GetConfigValue(string key)
        {
            string value = null;
            _ralvomexSsoClientConfig?.Settings.TryGetValue(key, out value);
            return value ?? string.Empty;
        }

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
