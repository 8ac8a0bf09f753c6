/*
 * Event data that carries one message string set by the constructor. StartedSuccessfully is not
 * set by the constructor, so it reads false.
 */
using System;

namespace Dorvodor.Registration.Api
{
    public class StringEventArgs : EventArgs
    {
        private bool startedSuccessfully;

        private string message;

        public StringEventArgs(string message)
        {
            Message = message;
        }

        public bool StartedSuccessfully { get; }

        public string Message { get; private set; }
    }
}
