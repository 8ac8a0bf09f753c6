using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// This node records who produced the file. Each value is an optional attribute string, and
    /// null values are omitted.
    /// </summary>
    public class UserInfoNode
    {
        private string dealerAccount;
        private string dealerLocation;
        private string toolId;
        private string platformId;
        private string platformVersion;

        /// <summary>
        /// Gets or sets the dealer account.
        /// </summary>
        [XmlAttribute]
        public string DealerAccount { get { return this.dealerAccount; } set { this.dealerAccount = value; } }

        /// <summary>
        /// Gets or sets the dealer location.
        /// </summary>
        [XmlAttribute]
        public string DealerLocation { get { return this.dealerLocation; } set { this.dealerLocation = value; } }

        /// <summary>
        /// Gets or sets the tool id.
        /// </summary>
        [XmlAttribute]
        public string ToolId { get { return this.toolId; } set { this.toolId = value; } }

        /// <summary>
        /// Gets or sets the platform id.
        /// </summary>
        [XmlAttribute]
        public string PlatformId { get { return this.platformId; } set { this.platformId = value; } }

        /// <summary>
        /// Gets or sets the platform version.
        /// </summary>
        [XmlAttribute]
        public string PlatformVersion { get { return this.platformVersion; } set { this.platformVersion = value; } }
    }
}
