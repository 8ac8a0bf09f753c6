using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains the field present in a Bookmark element from a snapshot.
    /// </summary>
    public class SnapshotBookmark : ISnapshotData
    {
        /// <summary>
        /// Instantiate a SnapshotBookmark to be used by SnapshotPlayer and SnapshotWriter
        /// </summary>
        /// <param name="timestamp">Relatice recording time since the desired bookmark was captured</param>
        public SnapshotBookmark(int timestamp)
        {
            Timestamp = timestamp;
        }

        /// <summary>
        /// Instantiate a SnapshotBookmark to be used by SnapshotPlayer and SnapshotWriter
        /// </summary>
        /// <param name="timestamp">Relatice recording time since the desired bookmark was captured</param>
        /// <param name="description">Description of the bookmark represented by this bookmark instance</param>
        public SnapshotBookmark(int timestamp, string description)
        {
            Timestamp = timestamp;
            Description = description;
        }

        /// <summary>
        /// Description of the bookmark
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Time when the bookmark was captured
        /// </summary>
        public int Timestamp { get; private set; }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>A String that represents the current Object</returns>
        public override string ToString()
        {
            return string.Format("Timestamp={0}, Description={1}", this.Timestamp, this.Description);
        }
    }
}
