using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Dorvodor.Core.Pipes
{
    /// <summary>
    /// The client end of a named pipe: connects to the pipe of a local service, sends string messages
    /// and raises PipeMessageReceived for each message the service sends. A message is a length-prefixed
    /// UTF-8 string (BinaryWriter.Write(string)). PipeClosed is raised when the service ends the connection.
    /// </summary>
    public class ClientPipe : IDisposable
    {
        private readonly NamedPipeClientStream pipe;
        private readonly BinaryWriter writer;

        public event EventHandler<PipeEventArgs> PipeMessageReceived;
        public event EventHandler PipeClosed;

        public ClientPipe(string pipeName)
        {
            this.pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
            this.writer = new BinaryWriter(this.pipe);
        }

        public bool IsConnected => this.pipe.IsConnected;

        /// <summary>
        /// Connects within the timeout (milliseconds) and starts reading messages; false when no service answered.
        /// </summary>
        public bool Connect(int timeout)
        {
            try
            {
                this.pipe.Connect(timeout);
            }
            catch (Exception ex) when (ex is TimeoutException || ex is IOException)
            {
                return false;
            }

            new Thread(this.Read) { IsBackground = true, Name = "ClientPipe reader" }.Start();
            return true;
        }

        public void Send(string message)
        {
            lock (this.writer)
            {
                this.writer.Write(message);
                this.writer.Flush();
            }
        }

        private void Read()
        {
            var reader = new BinaryReader(this.pipe);

            try
            {
                while (true)
                {
                    this.PipeMessageReceived?.Invoke(this, new PipeEventArgs(reader.ReadString()));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                this.PipeClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            this.pipe.Dispose();
        }
    }
}
