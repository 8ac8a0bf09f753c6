/*
 * One VIN entry in XML: Name is an attribute, and Value becomes the text content of the Vin
 * element.
 */
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    public class VinNode
    {
        private string name;
        private string value;

        [XmlAttribute]
        public string Name { get { return this.name; } set { this.name = value; } }

        [XmlText]
        public string Value { get { return this.value; } set { this.value = value; } }
    }
}
