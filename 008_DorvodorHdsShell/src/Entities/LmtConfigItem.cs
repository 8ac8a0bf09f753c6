using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// These XmlInclude marks let Item elements be read back as their derived types. Without them
    /// the serializer could not handle the subclasses.
    /// </summary>
    [XmlInclude(typeof(LmtConfigCategory))]
    [XmlInclude(typeof(LmtConfigModule))]
    [XmlInclude(typeof(LmtConfigVehicle))]
    public class LmtConfigItem : ILmtConfigItem
    {
        private string description;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [XmlAttribute]
        public string Description { get { return this.description; } set { this.description = value; } }

        /// <summary>
        /// Gets a value indicating whether this is a category.
        /// </summary>
        [XmlIgnore]
        public bool IsCategory { get { return this is ILmtConfigCategory; } }
    }
}
