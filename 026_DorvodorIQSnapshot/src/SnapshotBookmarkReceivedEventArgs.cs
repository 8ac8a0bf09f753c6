using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains data specific to <see cref="SnapshotBookmarkReceivedEventHandler"/> events.
    /// </summary>
    public class SnapshotBookmarkReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiate a <see cref="SnapshotBookmarkReceivedEventArgs"/> containing information pretinent to a Snapshot Bookmark being played back.
        /// </summary>
        /// <param name="bookmark"><see cref="SnapshotBookmark"/> object that was received while playing back a Snapshot recording</param>
        public SnapshotBookmarkReceivedEventArgs(SnapshotBookmark bookmark)
        {
            this.Bookmark = bookmark;
        }

        /// <summary>
        /// Snapshot <see cref="SnapshotBookmark"/> object that was received while playing back a Snapshot recording
        /// </summary>
        public SnapshotBookmark Bookmark { get; private set; }
    }
}
