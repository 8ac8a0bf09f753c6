using System;
using System.Collections.Generic;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains information about responses from a module for the requested data in a snapshot file.
    /// </summary>
    public class SnapshotParameterDetail
    {
        private List<SnapshotCategory> categories;
        private List<SnapshotParameterEnumeration> enumerations;
        private List<SnapshotParameter> parameters;
        
        /// <summary>
        /// Instantiate a <see cref="SnapshotParameterDetail"/> to be used by <see cref="SnapshotPlayer"/> and <see cref="SnapshotWriter"/>.
        /// </summary>
        /// <param name="module"><see cref="SnapshotModule"/> that contains this parameter detail</param>
        /// <param name="id">Unique <see cref="int"/> that identifies this category</param>
        public SnapshotParameterDetail(SnapshotModule module, int id)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            this.Module = module;
            this.Id = id;
            this.categories = new List<SnapshotCategory>();
            this.enumerations = new List<SnapshotParameterEnumeration>();
            this.parameters = new List<SnapshotParameter>();
        }

        /// <summary>
        /// Unique <see cref="int"/> that identifies this parameter detail
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// English description describing the significance of this parameter from the module response
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// List of <see cref="SnapshotCategory"/>s that have been requested from the module in order to achieve this parameter detail
        /// </summary>
        public List<SnapshotCategory> Categories
        {
            get
            {
                return this.categories;
            }
        }

        /// <summary>
        /// List of possible English <see cref="SnapshotParameterEnumeration"/> values that this parameter detail could be represented as.
        /// </summary>
        public List<SnapshotParameterEnumeration> Enumerations
        {
            get
            {
                return this.enumerations;
            }
        }
        
        /// <summary>
        /// English units associated with this parameter detail.
        /// </summary>
        public string EnglishUnits { get; set; }
        
        /// <summary>
        /// Metric units associated with this parameter detail.
        /// </summary>
        public string MetricUnits { get; set; }
        
        /// <summary>
        /// <see cref="SnapshotModule"/> that contains this <see cref="SnapshotParameterDetail"/>
        /// </summary>
        public SnapshotModule Module { get; private set; }

        /// <summary>
        /// Whether this <see cref="SnapshotParameterDetail"/> can be represented by an enumeration or not
        /// </summary>
        public bool IsEnum
        {
            get
            {
                return this.enumerations.Count > 0;
            }
        }

        /// <summary>
        /// List of <see cref="SnapshotParameter"/>s that represent this parameter detail at different times while recording a snapshot
        /// </summary>
        public List<SnapshotParameter> Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>A String that represents the current Object</returns>
        public override string ToString()
        {
            return string.Format("Id={0}, Description={1}", this.Id, this.Description);
        }
    }
}
