/*
 * Deserializes system id code and trouble code XML into lists sorted by Id. Each method returns an
 * empty list for null or empty input. Otherwise it parses the text with XDocument.Parse, which
 * throws on malformed XML, and XmlSerializer reads the reserialized text using the MtSystemIdCodes
 * or MtTroubleCodes root type.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
    public class MtObd2Helper
    {
        public static List<SystemIdCode> DeserializeSystemIdCodes(string xmlData)
        {
            var systemIdCodes = new List<SystemIdCode>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(xmlData);

                XmlSerializer xserial = new XmlSerializer(typeof(MtSystemIdCodes));

                // Entries are sorted with the default comparer for Id's type; OrderBy is stable,
                // so equal ids keep their document order.
                systemIdCodes = ((MtSystemIdCodes)xserial.Deserialize(new StringReader(xDoc.ToString()))).SystemIdCodes.OrderBy(x => x.Id).ToList();
            }

            return systemIdCodes;
        }

        public static List<TroubleCode> DeserializeTroubleCodes(string xmlData)
        {
            var troubleCodes = new List<TroubleCode>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(xmlData);

                XmlSerializer xserial = new XmlSerializer(typeof(MtTroubleCodes));

                troubleCodes = ((MtTroubleCodes)xserial.Deserialize(new StringReader(xDoc.ToString()))).TroubleCodes.OrderBy(x => x.Id).ToList();
            }

            return troubleCodes;
        }
    }
}
