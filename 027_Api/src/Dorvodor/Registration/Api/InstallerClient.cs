[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Dorvodor.UpdateService.Tests")]

namespace Dorvodor.Registration.Api
{
    using System;
    using Core.Pipes;
    using global::Dorvodor.UpdateService.Common;

    /// <summary>
    /// Client for the Installer.
    /// </summary>
    internal partial class InstallerClient : IDisposable
    {
        public event EventHandler<Installer> StatusChanged;

        private const string STATUS = "STATUS";
        private const string DOWNLOAD = "DOWNLOAD";
        private const string INSTALL = "INSTALL";
        private const string PIPE_MESSAGE_DELIMITER = "|";
        private const string INSTALLSHIELD = "INSTALLSHIELD";
        private const string UNINSTALLSHIELD = "UNINSTALLSHIELD";
        private const string LAUNCHPATHS = "LAUNCHPATHS";
        private const string INNER_DELIMITER = "¦";
        private const string OUTER_DELIMITER = "§";

        private ClientPipe clientPipe;

        /// <summary>
        /// Connects to the update service's pipe and asks for the status; false when the service isn't there.
        /// </summary>
        public bool Start(int timeout = 5000)
        {
            this.Stop();
            this.clientPipe = new ClientPipe(InstallerMessage.PipeName);
            this.clientPipe.PipeMessageReceived += this.ClientPipe_PipeMessageReceived;

            if (this.clientPipe.Connect(timeout) == false)
            {
                return false;
            }

            this.clientPipe.Send(STATUS);
            return true;
        }

        /// <summary>
        /// Asks the service to download the installer from its Url (to its DownloadPath when given).
        /// </summary>
        public void Download(Installer installer) => this.clientPipe.Send(InstallerMessage.Format(DOWNLOAD, installer));

        /// <summary>
        /// Asks the service to install the downloaded installer; this program is closed for the install.
        /// </summary>
        public void Install(Installer installer) => this.clientPipe.Send(InstallerMessage.Format(INSTALL, installer));

        public void Stop()
        {
            this.clientPipe?.Dispose();
            this.clientPipe = null;
        }

        public void Dispose() => this.Stop();

        private void ClientPipe_PipeMessageReceived(object sender, PipeEventArgs e)
        {
            Installer installer = InstallerMessage.Parse(e.Message, out string command);

            if (command == STATUS && installer != null)
            {
                this.StatusChanged?.Invoke(this, installer);
            }
        }
    }
}
