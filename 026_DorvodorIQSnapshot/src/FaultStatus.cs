namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// How a recorded fault stood: active, inactive, or logged as an event.
    /// </summary>
    public enum FaultStatus
    {
        Active,
        Inactive,
        Logged
    }
}
