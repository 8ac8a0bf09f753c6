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

    }
}
