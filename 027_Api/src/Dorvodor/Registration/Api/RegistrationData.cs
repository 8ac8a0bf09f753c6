/*
 * Declares the web registration access point: events reporting connect, register and deactivate
 * outcomes, the current product, a shared static instance, a web connection, and a clock status
 * with the time of its check.
 */
namespace Dorvodor.Registration.Api
{
    using System;
    using System.Security.Principal;
    using ServiceModel;

    /// <summary>
    /// Access to the website (web APIs) 
    /// </summary>
    internal partial class RegistrationData : IDisposable
    {
        public event EventHandler<EventArgsCompletedBool> ConnectedCompleted;
        public event EventHandler<EventArgsCompletedEnum> RegisteredCompleted;
        public event EventHandler<EventArgsCompletedBool> DeactivatedCompleted;

        public Model.Product Product { get => this.product; internal set => this.product = value; }

        private static RegistrationData instance;
        private readonly WebConnection connection;
        private bool clockStatus;
        private DateTime clockStatusChecked;
        private Model.Product product;

        /// <summary>
        /// Each event payload carries one read-only value: a flag for connect and deactivate
        /// results, and an integer code for registration.
        /// </summary>
        internal class EventArgsCompletedBool : EventArgs
        {
            public bool Completed => this.completed;

            private readonly bool completed;
        }

        internal class EventArgsCompletedEnum : EventArgs
        {
            public int Result => this.result;

            private readonly int result;
        }
    }
}
