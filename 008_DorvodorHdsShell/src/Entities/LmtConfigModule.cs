using Dorvodor.Xvds;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// This is a leaf node in the tree that describes one module to connect to.
    /// </summary>
    [XmlType("Module")]
    public class LmtConfigModule : LmtConfigItem, ILmtConfigModule
    {
        private int moduleId = 6;
        private Protocol protocol;
        private string binFile;
        private string ecuId;
        private AutoIdScanMode autoIdScanMode;
        private string platformRestraint;
        private int canChannel = 1;

        /// <summary>
        /// Gets or sets the module id.
        /// </summary>
        [XmlAttribute, DefaultValue(6)]
        public int ModuleId { get { return this.moduleId; } set { this.moduleId = value; } }

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        [XmlAttribute]
        public Protocol Protocol { get { return this.protocol; } set { this.protocol = value; } }

        /// <summary>
        /// Gets or sets the bin file name
        /// </summary>
        [XmlAttribute]
        public string BinFile { get { return this.binFile; } set { this.binFile = value; } }

        /// <summary>
        /// Gets or sets the ECU identifier.
        /// </summary>
        [XmlAttribute]
        public string EcuId { get { return this.ecuId; } set { this.ecuId = value; } }

        /// <summary>
        /// The enum is written by member name, so renaming a member breaks files that were already
        /// saved.
        /// </summary>
        [XmlAttribute]
        public AutoIdScanMode AutoIdScanMode { get { return this.autoIdScanMode; } set { this.autoIdScanMode = value; } }

        /// <summary>
        /// Gets or sets the platform restraint.
        /// </summary>
        [XmlAttribute]
        public string PlatformRestraint { get { return this.platformRestraint; } set { this.platformRestraint = value; } }

        /// <summary>
        /// The same rule applies here. A value of 1 is omitted when writing, and the field starts
        /// at 1, so it reads back as 1 when the attribute is absent.
        /// </summary>
        [XmlAttribute, DefaultValue(1)]
        public int CanChannel { get { return this.canChannel; } set { this.canChannel = value; } }
    }
}
