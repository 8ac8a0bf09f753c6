using Dorvodor.UpdateService.Common;
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;

namespace Dorvodor.UpdateService
{
    /// <summary>
    /// One connection of the service's named pipe. WaitForConnection listens on a thread of its own; once a client
    /// connects, Connected is raised and each message is read (InstallerMessage): STATUS is answered with the last status
    /// sent, DOWNLOAD and INSTALL raise Download and Install with the installer. Disconnected is raised when the client goes.
    /// </summary>
    internal class Server
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetNamedPipeClientProcessId(SafePipeHandle pipe, out int clientProcessId);

        private static Installer status = new Installer(null, InstallerStatus.None);

        private readonly NamedPipeServerStream pipe = new NamedPipeServerStream(InstallerMessage.PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        private readonly BinaryWriter writer;

        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler<Installer> Download;
        public event EventHandler<Installer> Install;

        public Server()
        {
            this.writer = new BinaryWriter(this.pipe);
        }

        /// <summary>The connected client's process, when its id could be had.</summary>
        public Process Client { get; private set; }

        public void WaitForConnection()
        {
            new Thread(this.Listen) { IsBackground = true, Name = "DORVODOR Update Service pipe server" }.Start();
        }

        private void Listen()
        {
            try
            {
                this.pipe.WaitForConnection();

                if (GetNamedPipeClientProcessId(this.pipe.SafePipeHandle, out int processId))
                {
                    this.Client = Process.GetProcessById(processId);
                }

                this.Connected?.Invoke(this, EventArgs.Empty);
                var reader = new BinaryReader(this.pipe);

                while (true)
                {
                    Installer installer = InstallerMessage.Parse(reader.ReadString(), out string command);

                    switch (command)
                    {
                        case InstallerMessage.STATUS: this.SendStatus(status); break;
                        case InstallerMessage.DOWNLOAD: this.Download?.Invoke(this, installer); break;
                        case InstallerMessage.INSTALL: this.Install?.Invoke(this, installer); break;
                    }
                }
            }
            catch (Exception ex)
            {
                if ((ex is IOException || ex is ObjectDisposedException) == false)
                {
                    Log.WriteError(ex);
                }
            }

            this.Disconnected?.Invoke(this, EventArgs.Empty);
            this.Close();
        }

        public void SendStatus(Installer installer)
        {
            status = installer;

            try
            {
                lock (this.writer)
                {
                    if (this.pipe.IsConnected)
                    {
                        this.writer.Write(InstallerMessage.Format(InstallerMessage.STATUS, installer));
                        this.writer.Flush();
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                Log.WriteLine("Could not send the status: {0}", ex.Message);
            }
        }

        public void Close()
        {
            this.pipe.Dispose();
        }
    }
}
