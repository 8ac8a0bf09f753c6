namespace Dorvodor.Xvds
{
    using System;


    /// <summary>
    /// Indicates the timestamp of the current or next message.
    /// </summary>
    public enum XvdsTime
    {
        /// <summary>
        /// These are sentinel values at the very top of the int range, so they cannot collide with
        /// ordinary timestamps.
        /// </summary>
        CurrentTime = Int32.MaxValue,
        /// <summary>
        /// NextTime is one less than CurrentTime, that is 2147483646.
        /// </summary>
        NextTime = Int32.MaxValue - 1
    }
}
