/*
 * Contract for the update dialog that SoftwareUpdatePresenter drives: the view raises start,
 * cancel and disconnect events, and the presenter calls these methods to report each stage of
 * checking, downloading and installing.
 */
using System;

namespace Dorvodor.Registration.Api
{
    public interface ISoftwareUpdateView
    {
        event EventHandler DisconnectEventsEvent;
        event EventHandler CancelEvent;
        event EventHandler StartUpdateEvent;
        event EventHandler Closed;

        void ShowView();
        void ShowUpdateAction();
        void ShowDownload();
        void InformDownloadFailed();
        void InformInstallStarted(bool startedSuccessfully, string message);
        void InformCheckingForUpdate();
        void InformCheckingForUpgrade();
        /// <summary>
        /// Returns the user's choice, which decides whether the upgrade replaces the update.
        /// </summary>
        UpgradeAvailableResponse InformUpgradeResult(UpdateResults result, bool forced);
        void InformConnecting();

        void UpdateControls(UpdateResults updateResults);
        void CloseView();
        void PromptToInstallUpdates();
        void UpdateProgress(int progress);
        void InformDownloadComplete();
        void UpdateButtons(ButtonConfig buttonConfig);
    }
}
