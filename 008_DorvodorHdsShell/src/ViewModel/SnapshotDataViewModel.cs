using System;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;
using Constants = Dorvodor.Hds.Shell.Resources.Constants;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Container for snapshot data. Converts to/from image. 
    /// Encapsulates logic for relative date time & human friendly strings. 
    /// </summary>
    public partial class SnapshotDataViewModel
    {
        private readonly ISnapshotData data;
        private readonly double dtcOffset;
        private readonly double dataOffset;
        private readonly double imageOffset;
        private readonly double imageSize;
        private readonly double imageRowSize;
        private string image;
        private string createdTimeText;

        public double Offset { get { return dtcOffset; } }
        /// <summary>
        /// The image is built on first access and cached, so later reads return the same string.
        /// </summary>
        public virtual string Image { get { return image = image ?? GetImage(); } }
        public double ImageSize { get { return imageSize; } }

        /// <summary>
        /// Places the data's mark at the offset (pixels along the bar); faults sit on the first row, other data on the second.
        /// </summary>
        public SnapshotDataViewModel(ISnapshotData data, double offset, double imageSize)
        {
            this.data = data;
            this.imageSize = imageSize;
            imageRowSize = imageSize;
            dtcOffset = offset - imageSize / 2;
            dataOffset = data is SnapshotFault ? 0 : imageRowSize;
            imageOffset = dtcOffset;
        }

        public ISnapshotData Data { get { return data; } }

        public double RowOffset { get { return dataOffset; } }

        public string Description { get { return data.Description; } }

        /// <summary>
        /// Time into the recording, e.g. "01:05" for 65 seconds.
        /// </summary>
        public string CreatedTimeText { get { return createdTimeText = createdTimeText ?? TimeSpan.FromMilliseconds(Math.Max(0, data.Timestamp)).ToString(data.Timestamp >= 3600000 ? @"h\:mm\:ss" : @"mm\:ss"); } }

        private string GetImage()
        {
            return data is SnapshotFault ? Constants.FaultImage : data is SnapshotBookmark ? Constants.BookmarkImage : Constants.ParameterImage;
        }
    }
}
