/*
 * Root category, read or written as the Configuration XML element.
 */
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    [XmlRoot("Configuration")]
    public class LmtConfigRoot : LmtConfigCategory
    {
    }
}
