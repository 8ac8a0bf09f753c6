using System;
using System.Collections.Generic;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains diagnostic data from the <see cref="SnapshotModule"/> at a given snapshot relative recording timestamp during playback.
    /// </summary>
    public class SnapshotFault : ISnapshotData
    {
        /// <summary>
        /// Instantiate a <see cref="SnapshotFault"/> to be used by SnapshotPlayer and SnapshotWriter.
        /// </summary>
        /// <param name="timestamp">Relative recording time since the desired fault was captured.</param>
        /// <param name="description">English description of the fault.</param>
        public SnapshotFault(int timestamp, string description)
        {
            this.Timestamp = timestamp;
            this.Description = description;
            this.AssociatedParameters = new List<SnapshotParameterDetail>();
        }

        /// <summary>
        /// <see cref="SnapshotParameterDetail"/>s that are associated with this <see cref="SnapshotFault"/>.
        /// </summary>
        public IList<SnapshotParameterDetail> AssociatedParameters { get; private set; }

        /// <summary>
        /// Flash code that triggered the fault.
        /// </summary>
        public string FlashCode { get; set; }

        /// <summary>
        /// Flash code type, i.e. SPN or PID that triggered the fault.
        /// </summary>
        public string FlashCodeType { get; set; }

        /// <summary>
        /// Failure Mode Identifier (FMI) of the fault.
        /// </summary>
        public string Fmi { get; set; }

        /// <summary>
        /// Failure Mode Identifier (FMI) English description of the fault.
        /// </summary>
        public string FmiDescription { get; set; }

        /// <summary>
        /// Failure Mode Identifier (FMI) J1587 code of the fault.
        /// </summary>
        public string Ftb { get; set; }

        /// <summary>
        /// Failure Mode Identifier (FMI) J1587 English description of the fault.
        /// </summary>
        public string FtbDescription { get; set; }

        /// <summary>
        /// Id of the fault.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Type of fault ID.
        /// </summary>
        public string IdType { get; set; }

        /// <summary>
        /// Whether the fault is currently active on the <see cref="SnapshotModule"/>.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Whether the fault is an event.
        /// </summary>
        public bool IsEvent { get; set; }

        /// <summary>
        /// <see cref="SnapshotModule"/> to which the fault belongs.
        /// </summary>
        public SnapshotModule Module { get; set; }

        /// <summary>
        /// How many occurrences the fault has.
        /// </summary>
        public string Occurrences { get; set; }

        /// <summary>
        /// Status of the fault.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>A String that represents the current Object</returns>
        public override string ToString()
        {
            return string.Format("Timestamp={0}, Description={1}", this.Timestamp, this.Description);
        }

        /// <summary>
        /// English description of the fault.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Relative recording time since the desired fault was captured.
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        /// Position of the fault's <see cref="SnapshotModule"/> among the recording's modules, as text.
        /// </summary>
        public string UnitAddress { get; set; }

        /// <summary>
        /// Active when the fault is active, else logged when it is an event, else inactive.
        /// </summary>
        public FaultStatus FaultStatus
        {
            get { return this.IsActive ? FaultStatus.Active : this.IsEvent ? FaultStatus.Logged : FaultStatus.Inactive; }
        }
    }
}
