using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    /// <summary>
    /// Launcher form for updating software to the newer version.
    /// If update fails for some reason:- user will be asked to save file locally.
    /// </summary>
    public partial class FormUpdateSoftware : Form, ISoftwareUpdateView
    {
        #region Instance Fields

        /// <summary>
        /// URI where the software is updated
        /// </summary>
        private string _updatePackageAddress;
        /// <summary>
        /// local path to save file
        /// </summary>
        private string _savedFileName;
        /// <summary>
        /// bubbling event signaling to disconnect events in client code
        /// </summary>
        private EventHandler _disconnectEventsEvent;
        /// <summary>
        /// bubbling event signaling to that user wants to cancel update
        /// </summary>
        private EventHandler _cancelEvent;
        /// <summary>
        /// bubbling event signaling that download and installation started.
        /// </summary>
        private EventHandler _startUpdateEvent;

        #endregion

        #region Instance Properties
        /// <summary>
        /// the "proxy for remuxed event
        /// </summary>
        public event EventHandler DisconnectEventsEvent
        {
            add { _disconnectEventsEvent += value; }
            remove { _disconnectEventsEvent -= value; }
        }
        /// <summary>
        /// the "proxy for cancel event
        /// </summary>
        public event EventHandler CancelEvent
        {
            add { _cancelEvent += value; }
            remove { _cancelEvent -= value; }
        }
        /// <summary>
        /// the "proxy for InstallEvent event
        /// </summary>
        public event EventHandler StartUpdateEvent
        {
            add { _startUpdateEvent += value; }
            remove { _startUpdateEvent -= value; }
        }
        #endregion

        /// <summary>The installer offered for install, kept for the save-locally fallback.</summary>
        private Api.Model.Installer _installer;

        public FormUpdateSoftware()
        {
            InitializeComponent();
        }

        /// <summary>Asks where to save the installer when the update service could not download it; null when the user declines.</summary>
        internal Func<string, string> AskSaveFileName { get; set; } = fileName =>
        {
            using (var dialog = new SaveFileDialog { FileName = fileName })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        };

        /// <summary>Asks about an offered upgrade; by default with FormUpgradeAvailable.</summary>
        internal Func<Api.Model.Installer, bool, UpgradeAvailableResponse> AskUpgrade { get; set; } = (upgrade, forced) =>
        {
            using (var form = new Forms.FormUpgradeAvailable { MarketingUri = upgrade.MarketingPage, DoNotShowAgainEnabled = !forced })
            {
                form.ShowDialog();
                return new UpgradeAvailableResponse(form.DoNotShowAgain, form.RemindMeLater);
            }
        };

        internal string MessageText => _textBox1.Text;

        public void ShowView()
        {
            if (!Visible)
            {
                Show();
            }
        }

        public void ShowUpdateAction() => _button3.Visible = true;

        public void ShowDownload()
        {
            _button3.Visible = false;
            _progressBar1.Visible = true;
            _progressBar1.Value = 0;
            _textBox1.Text = "Downloading the update...";
        }

        public void InformDownloadFailed()
        {
            _textBox1.Text = "The update could not be downloaded.";
            _savedFileName = _installer == null || _savedFileName != null ? null : AskSaveFileName(_installer.FileName); // saving it locally failed too: stop
            if (_savedFileName != null)
            {
                _textBox1.Text = "Saving the update to " + _savedFileName + "...";
                SoftwareUpdateAccess.Instance.SaveLocally(_installer, _savedFileName);
            }
            else
            {
                UpdateButtons(ButtonConfig.OK);
            }
        }

        public void InformInstallStarted(bool startedSuccessfully, string message)
        {
            _textBox1.Text = startedSuccessfully ? "The install has started." : "The install could not be started: " + message;
            UpdateButtons(ButtonConfig.OK);
            _button4.Visible = startedSuccessfully;
            _button2.Visible = !startedSuccessfully;
        }

        public void InformCheckingForUpdate() => _textBox1.Text = "Checking for updates...";

        public void InformCheckingForUpgrade() => _textBox1.Text = "Checking for upgrades...";

        public UpgradeAvailableResponse InformUpgradeResult(UpdateResults result, bool forced)
        {
            UpgradeAvailableResponse response = AskUpgrade(result.Upgrade, forced);
            if (!response.RemindLater && !response.DoNotShowAgain)
            {
                _installer = result.Upgrade;
                _updatePackageAddress = result.Upgrade.SourceLocation.AbsoluteUri;
                _textBox1.Text = "Version " + result.Upgrade.Version + " is available.";
            }
            return response;
        }

        public void InformConnecting() => _textBox1.Text = "Connecting to the update server...";

        public void UpdateControls(UpdateResults updateResults)
        {
            _installer = updateResults.Update;
            _updatePackageAddress = _installer?.SourceLocation.AbsoluteUri;
            switch (updateResults.ResultCode)
            {
                case UpdateResultCode.NotConnected:
                    _textBox1.Text = "The update server could not be reached.";
                    break;
                case UpdateResultCode.Fail:
                    _textBox1.Text = "The check for updates failed.";
                    break;
                default:
                    _textBox1.Text = _installer == null ? "The software is up to date." : "Version " + _installer.Version + " is available.";
                    break;
            }
        }

        public void CloseView()
        {
            if (!IsDisposed)
            {
                Close();
            }
        }

        public void PromptToInstallUpdates() => _textBox1.AppendText(Environment.NewLine + "Download and install it now?");

        public void UpdateProgress(int progress) => _progressBar1.Value = Math.Max(0, Math.Min(100, progress));

        public void InformDownloadComplete()
        {
            _progressBar1.Value = 100;
            _textBox1.Text = _savedFileName == null ? "The update has been downloaded; starting the install..." : "The update has been saved to " + _savedFileName + ".";
            if (_savedFileName != null)
            {
                UpdateButtons(ButtonConfig.OK);
            }
        }

        public void UpdateButtons(ButtonConfig buttonConfig)
        {
            _button1.Visible = buttonConfig == ButtonConfig.YesNo || buttonConfig == ButtonConfig.Cancel;
            _button2.Visible = buttonConfig == ButtonConfig.OK;
            _button3.Visible = buttonConfig == ButtonConfig.YesNo;
            _button4.Visible = false;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
      
    }
}
