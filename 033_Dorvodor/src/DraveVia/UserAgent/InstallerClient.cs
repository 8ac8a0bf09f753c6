using Dorvodor.Core.Pipes;
using Dorvodor.UpdateService.Common;
using System;

namespace DraveVia.UserAgent
{
    /// <summary>
    /// The user agent's connection to the update service: raises StatusChanged with each status the service sends.
    /// </summary>
    public class InstallerClient
    {
        private ClientPipe clientPipe;

        public event EventHandler<Installer> StatusChanged;

        /// <summary>
        /// Connects to the service's pipe and asks for the current status.
        /// </summary>
        public void Start()
        {
            this.clientPipe = new ClientPipe(InstallerMessage.PipeName);
            this.clientPipe.PipeMessageReceived += (sender, e) =>
            {
                Installer installer = InstallerMessage.Parse(e.Message, out string command);

                if (installer != null)
                {
                    this.StatusChanged?.Invoke(this, installer);
                }
            };

            if (this.clientPipe.Connect(5000))
            {
                this.clientPipe.Send(InstallerMessage.STATUS);
            }
        }

        public void Stop()
        {
            this.clientPipe?.Dispose();
        }
    }
}
