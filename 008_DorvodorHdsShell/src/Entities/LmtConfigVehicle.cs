using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// A vehicle owns its module list, and each Item element under it is read as a module.
    /// </summary>
    [XmlType("Vehicle")]
    public class LmtConfigVehicle : LmtConfigItem, ILmtConfigVehicle
    {
        private List<LmtConfigModule> modules;

        /// <summary>
        /// Gets the list of element modules.
        /// </summary>
        [XmlElement("Item")]
        public List<LmtConfigModule> ModulesImpl { get { return this.modules; } set { this.modules = value; } }

        /// <summary>
        /// Gets the list of element modules.
        /// </summary>
        [XmlIgnore]
        public List<ILmtConfigModule> Modules { get { return this.ModulesImpl.Select(x => (ILmtConfigModule)x).ToList(); } }
    }
}
