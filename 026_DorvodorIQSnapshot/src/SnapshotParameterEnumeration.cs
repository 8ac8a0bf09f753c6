using System;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    ///Class that Contains information pretinent to Snapshot Parameter Enumerations.
    /// </summary>
    public class SnapshotParameterEnumeration
    {
        #region Class data

        private int value;
        private string description;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Instantiate a SnapshotParameterEnumeration used by a snapshot recording.
        /// </summary>
        public SnapshotParameterEnumeration()
        { }

        /// <summary>
        /// Instantiate a SnapshotParameterEnumeration used by a snapshot recording.
        /// </summary>
        /// <param name="value">Value known about parametr detail</param>
        /// <param name="description">Description of parameter detail</param>
        public SnapshotParameterEnumeration(int value, string description)
        {
            this.value = value;
            this.description = description;
        }

        #endregion

        #region Public Property

        /// <summary>
        /// Value known about parametr detail.
        /// </summary>
        public int Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Description of parameter detail.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        #endregion

        #region Public Method(s)
        
        /// <summary>
        /// Used to determine if this SnapshotParameterEnumeration is the same as another Snapshot Parameter Enumeration object
        /// </summary>
        /// <param name="obj">Snapshot Parameter Enumeration object that is being compare to this object</param>
        /// <returns>true if this SnapshotParameterEnumerationlotted object is the same as the paramter otherwise returns false</returns>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            SnapshotParameterEnumeration enum2 = obj as SnapshotParameterEnumeration;
            if (enum2 == (SnapshotParameterEnumeration)null)
                return false;

            return enum2 == this;
        }

        /// <summary>
        /// Used to determine the hash of this object.
        /// </summary>
        /// <returns>The hash for this object.</returns>
        public override int GetHashCode()
        {
            base.GetHashCode();

            if (this.description == null)
            {
                return this.value.GetHashCode();
            }

            return description.GetHashCode() ^ this.value.GetHashCode();
        }

        /// <summary>
        /// Used to compare two SnapshotParameterEnumeration objects to check if they are the same
        /// </summary>
        /// <param name="enum1">First SnapshotParameterEnumeration object to be compared</param>
        /// <param name="enum2">Second SnapshotParameterEnumeration object to be compared</param>
        /// <returns>True if the two SnapshotParameterEnumeration objects are the same otherwise false</returns>
        public static bool operator ==(SnapshotParameterEnumeration enum1, SnapshotParameterEnumeration enum2)
        {
            if ((object)enum1 == (object)enum2)
                return true;

            if ((object)enum1 == null || (object)enum2 == null)
                return false;            

            return enum1.value == enum2.value && enum1.description == enum2.description;
        }

        /// <summary>
        /// Used to compare two SnapshotParameterEnumeration objects to check if they are not the same
        /// </summary>
        /// <param name="enum1">First SnapshotParameterEnumeration object to be compared</param>
        /// <param name="enum2">Second SnapshotParameterEnumeration object to be compared</param>
        /// <returns>True if the two SnapshotParameterEnumeration objects are not the same otherwise false</returns>
        public static bool operator !=(SnapshotParameterEnumeration enum1, SnapshotParameterEnumeration enum2)
        {
            return !(enum1 == enum2);
        }

        #endregion
    }
}
