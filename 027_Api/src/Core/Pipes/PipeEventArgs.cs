using System;

namespace Dorvodor.Core.Pipes
{
    /// <summary>
    /// A message received on a pipe.
    /// </summary>
    public class PipeEventArgs : EventArgs
    {
        public PipeEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
