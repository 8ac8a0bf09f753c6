using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dorvodor.Hds.Shell.Entities.Ralvomex
{
    /// <summary>
    /// Texts of the SSO sign-in dialog, read from &lt;Setting Key="..." Value="..."/&gt; entries of an XML file.
    /// </summary>
    public class RalvomexSsoClientConfig
    {
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        public static RalvomexSsoClientConfig Load(string path)
        {
            var config = new RalvomexSsoClientConfig();
            if (File.Exists(path))
            {
                foreach (var setting in XDocument.Load(path).Descendants("Setting"))
                {
                    config.Settings[(string)setting.Attribute("Key")] = (string)setting.Attribute("Value");
                }
            }
            return config;
        }
    }
}
