/*
 * Wires the view's events and the Update singleton's download and install events to handlers in
 * the constructor, and unwires all of them when the view raises DisconnectEventsEvent.
 * CheckForUpdates runs the check synchronously, picks what to install and sets the buttons. The
 * view's start event then downloads _toInstall, so CheckForUpdates must run first. Update events
 * can arrive on other threads, so every Update handler posts its view calls to the synchronization
 * context captured at construction.
 */
using System;
using System.Threading;

namespace Dorvodor.Registration.Api
{
    /// <summary>
    /// Drives an ISoftwareUpdateView through checking for updates and upgrades, downloading and starting the install.
    /// </summary>
    public class SoftwareUpdatePresenter
    {
        private readonly ISoftwareUpdateView _view;
        private readonly SynchronizationContext _syncContext;
        private bool _updateWasAvailable;
        private bool _upgradeWasAvailable;
        private UpdateResults _results;
        private Model.Installer _toInstall;

        public SoftwareUpdatePresenter(ISoftwareUpdateView view)
        {
            _view = view;
            // Captured on the constructing thread; when no context is set, the default one posts
            // callbacks to the thread pool.
            _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
            _view.StartUpdateEvent += View_StartUpdateEvent;
            _view.CancelEvent += View_CancelEvent;
            _view.DisconnectEventsEvent += View_DisconnectEventsEvent;
            Update.Instance.DownloadProgress += Update_DownloadProgress;
            Update.Instance.SoftwareInstallReady += Update_SoftwareInstallReady;
            Update.Instance.SoftwareDownloadFailed += Update_SoftwareDownloadFailed;
            Update.Instance.InstallStarted += Update_InstallStarted;
        }

        public UpdateResults Results => _results;

        /// <summary>The update, or the upgrade the user chose, that the install button downloads and installs.</summary>
        public Model.Installer ToInstall => _toInstall;

        /// <summary>
        /// Checks for updates and upgrades and shows the outcome; an upgrade is offered to the user, an update is prompted for.
        /// </summary>
        public void CheckForUpdates(bool forced)
        {
            _view.InformConnecting();
            _view.InformCheckingForUpdate();
            _view.InformCheckingForUpgrade();
            _results = SoftwareUpdateAccess.Instance.CheckForUpdates(forced);
            _view.UpdateControls(_results);

            _upgradeWasAvailable = _results.Upgrade != null;
            _updateWasAvailable = _results.Update != null;

            // The update is the default choice; an upgrade replaces it only when the user neither
            // asks to be reminded later nor opts out. For example, RemindLater true keeps
            // _toInstall as the update, which may be null.
            _toInstall = _results.Update;
            if (_upgradeWasAvailable)
            {
                UpgradeAvailableResponse response = _view.InformUpgradeResult(_results, forced);
                SoftwareUpdateAccess.Instance.SetUpgradeResponse(_results.Upgrade, response);
                if (!response.RemindLater && !response.DoNotShowAgain)
                {
                    _toInstall = _results.Upgrade; // upgrade now
                }
            }

            // Yes/No buttons when there is something to install, otherwise only OK.
            if (_toInstall != null)
            {
                _view.ShowUpdateAction();
                _view.PromptToInstallUpdates();
                _view.UpdateButtons(ButtonConfig.YesNo);
            }
            else
            {
                _view.UpdateButtons(ButtonConfig.OK);
            }

            _view.ShowView();
        }

        private void View_StartUpdateEvent(object sender, EventArgs e)
        {
            _view.ShowDownload();
            _view.UpdateButtons(ButtonConfig.Cancel);
            // Uses whatever CheckForUpdates chose; before that call _toInstall is null.
            SoftwareUpdateAccess.Instance.StartDownload(_toInstall);
        }

        private void View_CancelEvent(object sender, EventArgs e)
        {
            SoftwareUpdateAccess.Instance.Cancel = true;
            _view.CloseView();
        }

        /// <summary>
        /// Must detach every handler added in the constructor; Update is a singleton, so any
        /// handler left attached keeps this presenter and its view referenced and still receiving
        /// events.
        /// </summary>
        private void View_DisconnectEventsEvent(object sender, EventArgs e)
        {
            _view.StartUpdateEvent -= View_StartUpdateEvent;
            _view.CancelEvent -= View_CancelEvent;
            _view.DisconnectEventsEvent -= View_DisconnectEventsEvent;
            Update.Instance.DownloadProgress -= Update_DownloadProgress;
            Update.Instance.SoftwareInstallReady -= Update_SoftwareInstallReady;
            Update.Instance.SoftwareDownloadFailed -= Update_SoftwareDownloadFailed;
            Update.Instance.InstallStarted -= Update_InstallStarted;
        }

        private void Update_DownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e) =>
            _syncContext.Post(_ => _view.UpdateProgress(e.ProgressPercentage), null);

        private void Update_SoftwareInstallReady(object sender, EventArgs e) => _syncContext.Post(_ =>
        {
            _view.InformDownloadComplete();
            // When the download was saved locally, the install is not started here; otherwise
            // installation begins as soon as the download completes.
            if (!Update.Instance.SavedLocally)
            {
                SoftwareUpdateAccess.Instance.StartInstall();
            }
        }, null);

        private void Update_SoftwareDownloadFailed(object sender, StringEventArgs e) =>
            _syncContext.Post(_ => _view.InformDownloadFailed(), null);

        private void Update_InstallStarted(object sender, StartInstallEventArgs e) =>
            _syncContext.Post(_ => _view.InformInstallStarted(e.StartedSuccessfully, e.Message), null);
    }
}
