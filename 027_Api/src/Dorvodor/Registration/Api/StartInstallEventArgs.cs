/*
 * Event data that reports whether an install started, plus a message. Both values are fixed by the
 * constructor because their setters are private.
 */
using System;

namespace Dorvodor.Registration.Api
{
    public class StartInstallEventArgs : EventArgs
    {
        private bool startedSuccessfully;

        private string message;

        public StartInstallEventArgs(bool startedSuccessfully, string message)
        {
            StartedSuccessfully = startedSuccessfully;
            Message = message;
        }

        public bool StartedSuccessfully { get; private set; }

        public string Message { get; private set; }
    }
}
