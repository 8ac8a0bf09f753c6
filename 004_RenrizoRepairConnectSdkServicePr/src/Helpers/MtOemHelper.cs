/*
 * Turns XML into OemCode objects sorted by Id. Null or empty input gives an empty list. Otherwise
 * XDocument.Parse checks the text, and XmlSerializer reads the reserialized document through the
 * MtOemCodes root type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
    public class MtOemHelper
    {
        public static List<OemCode> DeserializeOemCodes(string xmlData)
        {
            var oemCodes = new List<OemCode>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(xmlData);

                XmlSerializer xserial = new XmlSerializer(typeof(MtOemCodes));

                oemCodes = ((MtOemCodes)xserial.Deserialize(new StringReader(xDoc.ToString()))).OemCodes.OrderBy(x => x.Id).ToList();
            }

            return oemCodes;
        }
    }
}
