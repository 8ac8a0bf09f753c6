using System;
using System.Collections.Generic;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class contains information about a module that was used in a snapshot.
    /// </summary>
    public class SnapshotModule
    {
        private List<SnapshotFault> faults;
        private Dictionary<int, SnapshotCategory> categories;
        private Dictionary<int, SnapshotParameterDetail> parameterDetails;

        /// <summary>
        /// Instantiate a <see cref="SnapshotModule"/> to be used by <see cref="SnapshotPlayer"/> and <see cref="SnapshotWriter"/>.
        /// </summary>
        /// <param name="id">Unique <see cref="int"/> that identifies this instance.</param>
        /// <param name="moduleId">Module id <see cref="int"/> that identifies this instance.</param>
        /// <param name="name">English name of the module.</param>
        /// <param name="applicationName">Name of the module protocol.</param>
        public SnapshotModule(int id, int moduleId, string name, string applicationName)
            : this(id, moduleId, -1, name, null, applicationName, null)
        { }

        /// <summary>
        /// Instantiate a <see cref="SnapshotModule"/> to be used by <see cref="SnapshotPlayer"/> and <see cref="SnapshotWriter"/>.
        /// </summary>
        /// <param name="id">Unique <see cref="int"/> that identifies this instance.</param>
        /// <param name="moduleId">Module id <see cref="int"/> that identifies this instance.</param>
        /// <param name="ecuId">ECU Id <see cref="int"/> that identifies this instance.</param>
        /// <param name="name">English name of the module.</param>
        /// <param name="shortName">English short name of the module.</param>
        /// <param name="applicationName">Name of the module protocol.</param>
        public SnapshotModule(int id, int moduleId, int ecuId, string name, string shortName, string applicationName)
            : this(id, moduleId, ecuId, name, shortName, applicationName, null)
        { }

        /// <summary>
        /// Instantiate a <see cref="SnapshotModule"/> to be used by <see cref="SnapshotPlayer"/> and <see cref="SnapshotWriter"/>.
        /// </summary>
        /// <param name="id">Unique <see cref="int"/> that identifies this instance.</param>
        /// <param name="moduleId">Module id <see cref="int"/> that identifies this instance.</param>
        /// <param name="ecuId">ECU Id <see cref="int"/> that identifies this instance.</param>
        /// <param name="name">English name of the module.</param>
        /// <param name="shortName">English short name of the module.</param>
        /// <param name="applicationName">Name of the module protocol.</param>
        /// <param name="protocol">Communication protocol used by the module.</param>
        public SnapshotModule(int id, int moduleId, int ecuId, string name, string shortName, string applicationName, string protocol)
        {
            this.Id = id;
            this.ModuleId = moduleId;
            this.EcuId = ecuId;
            this.Name = name;
            this.ShortName = shortName;
            this.ApplicationName = applicationName;
            this.Protocol = protocol;
            this.faults = new List<SnapshotFault>();
            this.categories = new Dictionary<int, SnapshotCategory>();
            this.parameterDetails = new Dictionary<int, SnapshotParameterDetail>();
        }

        /// <summary>
        /// Unique <see cref="int"/> that identifies this instance.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// ECU Id <see cref="int"/> that identifies this instance.
        /// </summary>
        public int EcuId { get; private set; }

        /// <summary>
        /// Module Id <see cref="int"/> that identifies this instance.
        /// </summary>
        public int ModuleId { get; private set; }

        /// <summary>
        /// English name of the module.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Communication protocol being used with the module.
        /// </summary>
        public string Protocol { get; private set; }

        /// <summary>
        /// English short name of the module.
        /// </summary>
        public string ShortName { get; private set; }

        /// <summary>
        /// Name of the module protocol.
        /// </summary>
        public string ApplicationName { get; private set; }

        /// <summary>
        /// Available <see cref="SnapshotCategory"/>s in this <see cref="SnapshotModule"/>.
        /// </summary>
        public IDictionary<int, SnapshotCategory> Categories
        {
            get
            {
                return this.categories;
            }
        }

        /// <summary>
        /// Available <see cref="SnapshotFault"/>s in this <see cref="SnapshotModule"/>.
        /// </summary>
        public IList<SnapshotFault> Faults
        {
            get
            {
                return this.faults;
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
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>A String that represents the current Object</returns>
        public override string ToString()
        {
            return string.Format("Id={0}, ModuleId={1}, Name={2}, Application Name={3}", this.Id, this.ModuleId, this.Name, this.ApplicationName);
        }
    }
}
