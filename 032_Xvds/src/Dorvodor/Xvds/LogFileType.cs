namespace Dorvodor.Xvds
{
    /// <summary>
    /// Which .tab validation log a line goes to; it picks the header line of a new file.
    /// </summary>
    internal enum LogFileType
    {
        DataPoint,
        FaultCode,
        FaultCodeOBD2
    }
}
