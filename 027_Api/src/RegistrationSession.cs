/*
 * Partial, disposable session with a static instance slot, reconnect and last-message state, and
 * three event handlers. Nested StatusCodeEventArgs turns raw status values into negative codes.
 */
using Dorvodor.Registration.Api.Model;
using System;

internal sealed partial class RegistrationSession : IDisposable
{
    private static RegistrationSession instance;
    private readonly RegistrationService clientPipe;
    private bool reconnecting;
    private DateTime lastMessageTime;
    private EventHandler<SessionEventArgs> rdoKeyGenerationEventArgs;
    private EventHandler<StatusCodeEventArgs> rdoSearchResultsEventArgs;
    private EventHandler<SessionEventArgs> rdoCheckEventArgs;
    private Product rdoProduct;

    #region SessionEventArgs
    internal class SessionEventArgs : EventArgs
    {
        private readonly bool isRunning;
    }
    #endregion SessionEventArgs

    #region StatusCodeEventArgs
    internal class StatusCodeEventArgs : EventArgs
    {
        private readonly int result;

        /// <summary>
        /// Maps seven specific values to fixed negative codes and every other value to -1. For
        /// example, 80 gives -12, while 81 falls to the default and gives -1. No listed case
        /// returns -1, so a -1 always means the input was unmatched.
        /// </summary>
        internal static int ResolveStatusCode(int value)
        {
            switch (value)
            {
                case 68:
                    return -11;
                case 72:
                    return -9;
                case 75:
                    return -32;
                case 80:
                    return -12;
                case 86:
                    return -6;
                case 89:
                    return -10;
                case 91:
                    return -2;
                default:
                    return -1;
            }
        }
    }
    #endregion StatusCodeEventArgs
}
