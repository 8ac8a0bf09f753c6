namespace Dorvodor.Hds.Plugin.Generic
{
    /// <summary>
    /// String-calibration messages: the start message, and the host's success and failure
    /// replies to the written value.
    /// </summary>
    public enum TestDone
    {
        GetStringValue = 201,
        SetStringValue = 206,
        SetDidFailure = 217
    }
}
