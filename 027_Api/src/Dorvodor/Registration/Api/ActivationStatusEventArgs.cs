/*
 * Event data that carries one ActivationStatus value, given to the constructor and exposed through
 * Status.
 */
using System;

namespace Dorvodor.Registration.Api
{
    public class ActivationStatusEventArgs : EventArgs
    {
        private readonly ActivationStatus status;

        public ActivationStatusEventArgs(ActivationStatus status)
        {
            Status = status;
        }

        public ActivationStatus Status { get; }
    }
}
