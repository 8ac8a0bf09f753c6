namespace Dorvodor.Xvds
{
    /// <summary>
    /// A mark set in a recording: its type and its time in the recording.
    /// </summary>
    public class Bookmark
    {
        public Bookmark(BookmarkType type, int timeStamp)
        {
            Type = type;
            TimeStamp = timeStamp;
        }

        public BookmarkType Type { get; private set; }

        public int TimeStamp { get; private set; }
    }
}
