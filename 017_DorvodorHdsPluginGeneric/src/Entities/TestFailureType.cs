namespace Dorvodor.Hds.Plugin.Generic
{
    /// <summary>
    /// The failure type in field 2 of an update-failure message; the numbers stand nowhere in the
    /// code.
    /// </summary>
    public enum TestFailureType
    {
        MESSAGETIMEOUT = 1,
        APPLICATION_DEFINED = 2,
        FailEvent = 3
    }

    /// <summary>
    /// The release type of an update-success message: types below DATAPOINT_REFRESH_ALL are
    /// acknowledged.
    /// </summary>
    public enum TestReleaseType
    {
        DATAPOINT_REFRESH_ALL = 3
    }
}
