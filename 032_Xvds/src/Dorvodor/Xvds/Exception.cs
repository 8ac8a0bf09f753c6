using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The exception raised by the engine layer. (The original XvdsException.cs builds its
    /// messages from hidden strings and stays out of the build; here the message is the result name.)
    /// </summary>
    public class XvdsException : Exception
    {
        private readonly int errorCode;

        public XvdsException()
        {
        }

        public XvdsException(string message)
            : base(message)
        {
        }

        public XvdsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public XvdsException(int error)
            : this(error, ((XvdsResult)error).ToString())
        {
        }

        public XvdsException(int error, string message)
            : base(message)
        {
            errorCode = error;
        }

        public int XvdsError
        {
            get { return errorCode; }
        }

        internal static XvdsException exceptionForResult(int result)
        {
            return new XvdsException(result);
        }

        internal static XvdsException FromXvdsResultCode(XvdsResult result, string message)
        {
            return new XvdsException((int)result, message + " (" + result + ")");
        }
    }
}
