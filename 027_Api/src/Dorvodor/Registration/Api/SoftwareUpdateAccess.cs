namespace Dorvodor.Registration.Api
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using Model;
    using SoftwareService;

    public class SoftwareUpdateAccess
    {
        private static SoftwareUpdateAccess instance;

        private readonly object syncRoot = new object();

        private volatile bool installing;

        public static SoftwareUpdateAccess Instance => instance ?? (instance = new SoftwareUpdateAccess());

        public bool Cancel { get => Update.Instance.Cancel; set => Update.Instance.Cancel = value; }

        public bool InstallHasStarted => this.installing;

        /// <summary>Address of the software-update service (SoftwareSoap).</summary>
        public string Url { get; set; }

        public int AppId { get; private set; }

        public Version Version { get; private set; }

        /// <summary>Major version of an upgrade the user asked not to be shown again.</summary>
        public int DoNotShowUpgradeMajorVersion { get; private set; }

        public bool RemindUpgradeLater { get; private set; }

        public string DownloadFolder { get; set; } = Path.Combine(Path.GetTempPath(), "DorvodorDownloads");

        public void Initialize(int appId, Version version, string url)
        {
            this.AppId = appId;
            this.Version = version;
            this.Url = url;
        }

        /// <summary>
        /// Asks the update service for a newer update of this major version and for an upgrade to a newer major version.
        /// An upgrade the user put off is left out unless the check is forced.
        /// </summary>
        public UpdateResults CheckForUpdates(bool forced)
        {
            var installers = new List<Installer>();

            try
            {
                using (var software = new Software { Url = this.Url })
                {
                    SoftwareUpdate update = software.GetUpdate(this.AppId, this.Version.Major);
                    if (update?.Version != null && new Version(update.Version) > this.Version)
                    {
                        installers.Add(new Installer(update.Name, new Uri(update.DownloadUrl), new Version(update.Version), false, update.CommandLine)
                        {
                            LaunchPaths = update.LaunchPaths?.ToList()
                        });
                    }

                    SoftwareUpgrade upgrade = software.GetUpgrade(this.AppId, this.Version.Major);
                    if (upgrade?.Version != null && new Version(upgrade.Version).Major > this.Version.Major
                        && (forced || (!this.RemindUpgradeLater && new Version(upgrade.Version).Major != this.DoNotShowUpgradeMajorVersion)))
                    {
                        installers.Add(new Installer(upgrade.Name, new Uri(upgrade.DownloadUrl), new Version(upgrade.Version), true, null, upgrade.Message,
                            string.IsNullOrEmpty(upgrade.MarketingUrl) ? null : new Uri(upgrade.MarketingUrl)));
                    }
                }
            }
            catch (WebException)
            {
                return new UpdateResults(UpdateResultCode.NotConnected, null);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException || ex is System.Web.Services.Protocols.SoapException)
            {
                return new UpdateResults(UpdateResultCode.Fail, null);
            }

            return new UpdateResults(UpdateResultCode.Success, installers);
        }

        /// <summary>
        /// Keeps the user's answer to an offered upgrade.
        /// </summary>
        public void SetUpgradeResponse(Installer upgrade, UpgradeAvailableResponse response)
        {
            this.RemindUpgradeLater = response.RemindLater;
            if (response.DoNotShowAgain)
            {
                this.DoNotShowUpgradeMajorVersion = upgrade.Version.Major;
            }
        }

        public void StartDownload(Installer installer)
        {
            lock (this.syncRoot)
            {
                Update.Instance.StartDownload(installer, this.DownloadFolder);
            }
        }

        public void SaveLocally(Installer installer, string filePath) => Update.Instance.SaveLocally(installer, filePath);

        public void StartInstall()
        {
            this.installing = true;
            Update.Instance.StartInstall();
        }

        /// <summary>
        /// The help menu entries the update service offers for this application; none when it can't be reached.
        /// </summary>
        public HelpMenuItem[] GetHelpMenuItems()
        {
            try
            {
                using (var software = new Software { Url = this.Url })
                {
                    return software.GetHelpMenuItems(this.AppId) ?? new HelpMenuItem[0];
                }
            }
            catch (WebException)
            {
                return new HelpMenuItem[0];
            }
        }

        /// <summary>
        /// Reports the install of this version of the product (its key and tool) to the update service.
        /// </summary>
        public bool NotifyInstall(string productKey, string toolId)
        {
            try
            {
                using (var software = new Software { Url = this.Url })
                {
                    return software.NotifyInstall(productKey, toolId, this.Version.ToString());
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
