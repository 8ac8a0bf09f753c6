using System;
using System.Collections.Generic;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class represents a logical grouping of parameters that were requested to be recorded.
    /// </summary>
    public class SnapshotCategory
    {
        private List<SnapshotParameter> parameters;
        private Dictionary<int, SnapshotParameterDetail> parameterDetails;

        /// <summary>
        /// Instantiate a <see cref="SnapshotCategory"/> to be used by <see cref="SnapshotPlayer"/> and <see cref="SnapshotWriter"/>.
        /// </summary>
        /// <param name="module"><see cref="SnapshotModule"/> that contains this category</param>
        /// <param name="id">Unique <see cref="int"/> that identifies this category</param>
        /// <param name="description">English description that categorizes this grouping of parameter details from the <see cref="SnapshotModule"/> it is within</param>
        public SnapshotCategory(SnapshotModule module, int id, string description)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            this.Module = module;
            this.Id = id;
            this.Description = description;
            this.parameters = new List<SnapshotParameter>();
            this.parameterDetails = new Dictionary<int, SnapshotParameterDetail>();
        }

        /// <summary>
        /// English description that categorizes this grouping of parameter details from the <see cref="SnapshotModule"/> it is within.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Unique <see cref="int"/> that identifies this category.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// <see cref="SnapshotModule"/> that contains this category.
        /// </summary>
        public SnapshotModule Module { get; private set; }

        /// <summary>
        /// Available <see cref="SnapshotParameter"/>s in this <see cref="SnapshotCategory"/>.
        /// </summary>
        public IList<SnapshotParameter> Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        /// <summary>
        /// Dictionary of <see cref="SnapshotParameterDetail"/> keyed on Parameter Detail id.
        /// </summary>
        public IDictionary<int, SnapshotParameterDetail> ParameterDetails
        {
            get
            {
                return this.parameterDetails;
            }
        }

        /// <summary>
        /// The <see cref="SnapshotParameterDetail"/>s of this category: the datapoints the shell shows for it.
        /// </summary>
        public IEnumerable<SnapshotParameterDetail> Datapoints
        {
            get
            {
                return this.parameterDetails.Values;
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
