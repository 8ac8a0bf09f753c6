using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains information about the snapshot recording in the snapshot file.
    /// </summary>
    public class SnapshotHeader
    {
        /// <summary>
        /// Instantiate a SnapshotHeader used by a snapshot recording.
        /// </summary>
        public SnapshotHeader()
        {
        }

        /// <summary>
        /// Instantiate a SnapshotHeader used by a snapshot recording.
        /// </summary>
        /// <param name="sessionName">Name of a session of communicating with a moudule/vehicle</param>
        /// <param name="vin">VIN of the vehicle that is being communicated with</param>
        public SnapshotHeader(string sessionName, string vin)
        {
            this.SessionName = sessionName;
            this.Vin = vin;
        }

        /// <summary>
        /// Name of a session of communicating with a moudule/vehicle.
        /// </summary>
        public string SessionName { get; internal set; }
        
        /// <summary>
        /// Version of the snapshot file set.
        /// </summary>
        public int Version { get; internal set; }
        
        /// <summary>
        /// VIN of the vehicle that is being communicated with.
        /// </summary>
        public string Vin { get; internal set; }
    }
}
