namespace Dorvodor.Registration.Api
{
    using System;
    using Core.Pipes;
    using Model;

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
    }
}
