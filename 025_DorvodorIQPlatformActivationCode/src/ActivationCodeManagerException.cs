using System;

namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Activation code manager exception.
    /// </summary>
    public class ActivationCodeManagerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationCodeManagerException"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        public ActivationCodeManagerException(ActivationCodeManagerErrorCode error)
        {
            ErrorCode = error;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationCodeManagerException"/> class.
        /// </summary>
        /// <param name="error">The erro.</param>
        /// <param name="message">The message.</param>
        public ActivationCodeManagerException(ActivationCodeManagerErrorCode error, string message)
            : base(message)
        {
            ErrorCode = error;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationCodeManagerException"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="message">The message.</param>
        public ActivationCodeManagerException(ActivationCodeManagerErrorCode error, Exception innerException, string message)
            : base(message, innerException)
        {
            ErrorCode = error;
        }


        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The Pocket IQ decoder error code.</value>
        public ActivationCodeManagerErrorCode ErrorCode { get; private set; }
    }
}
