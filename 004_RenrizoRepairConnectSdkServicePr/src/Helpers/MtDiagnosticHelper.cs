/*
 * Turns component-list XML into Component objects sorted by Name. XDocument.Parse checks that the
 * text is well-formed and throws if it is not. The reserialized text is then read by XmlSerializer
 * through the MtComponents root type. Null or empty input returns an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
    public class MtDiagnosticHelper
    {
        public static List<Component> DeserializeComponents(string xmlData)
        {
            List<Component> components = new List<Component>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(xmlData);

                XmlSerializer xserial = new XmlSerializer(typeof(MtComponents));

                components = ((MtComponents)xserial.Deserialize(new StringReader(xDoc.ToString()))).Components.OrderBy(x => x.Name).ToList();
            }

            return components;
        }

    }
}
