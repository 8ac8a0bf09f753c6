using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// The exception that is thrown when an error occurs during processing snapshot files.
    /// </summary>
    [Serializable]
    public class SnapshotException : Exception
    {
        /// <summary>
        /// Instantiate a <see cref="SnapshotException"/>.
        /// </summary>
        public SnapshotException() : base() { }

        /// <summary>
        /// Instantiate a <see cref="SnapshotException"/>.
        /// </summary>
        /// <param name="message">English text to describe the exception that was raised.</param>
        public SnapshotException(string message) : base(message) { }

        /// <summary>
        /// Instantiate a <see cref="SnapshotException"/>.
        /// </summary>
        /// <param name="message">English text to describe the exception that was raised.</param>
        /// <param name="innerException"><see cref="Exception"/> that is encompassed by the current <see cref="SnapshotException"/>.</param>
        public SnapshotException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
