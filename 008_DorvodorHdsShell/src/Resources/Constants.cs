namespace Dorvodor.Hds.Shell.Resources
{
    /// <summary>
    /// Marks of the snapshot data shown on the playback bar, one per kind of data.
    /// </summary>
    public static class Constants
    {
        public const string FaultImage = "\u26A0";
        public const string BookmarkImage = "\u2691";
        public const string ParameterImage = "\u25CF";
    }
}
