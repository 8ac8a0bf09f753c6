using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// A category is a tree node. Its children are Item elements, and each may be a category, a
    /// vehicle or a module.
    /// </summary>
    [XmlType("Category")]
    public class LmtConfigCategory : LmtConfigItem, ILmtConfigCategory
    {
        private string childNodeName;
        private List<LmtConfigItem> items;

        /// <summary>
        /// Gets or sets the child node name.
        /// </summary>
        [XmlAttribute]
        public string ChildNodeName { get { return this.childNodeName; } set { this.childNodeName = value; } }

        /// <summary>
        /// Gets the list of child items.
        /// </summary>
        [XmlElement("Item")]
        public List<LmtConfigItem> ItemsImpl { get { return this.items; } set { this.items = value; } }

        /// <summary>
        /// Gets the list of child items.
        /// </summary>
        [XmlIgnore]
        public IList<ILmtConfigItem> Items { get { return this.ItemsImpl.ToArray(); } }
    }
}
