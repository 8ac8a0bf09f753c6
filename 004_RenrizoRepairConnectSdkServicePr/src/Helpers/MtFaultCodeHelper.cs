/*
 * Deserializes fault-code XML into FaultCodeType and FaultCodeDetail lists. Both methods follow
 * one path: null or empty input returns an empty list; otherwise XDocument.Parse checks the text
 * and throws on malformed XML. XmlSerializer then reads the reserialized text through the matching
 * Mt root type, and the result is sorted by Name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
    public class MtFaultCodeHelper
    {
        public static List<FaultCodeType> DeserializeFaultCodeTypes(string xmlData)
        {
            var faultCodeTypes = new List<FaultCodeType>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(xmlData);

                XmlSerializer xserial = new XmlSerializer(typeof(MtFaultCodeTypes));

                // OrderBy is stable and uses the default culture-aware string comparer, so entries
                // with equal names keep their document order.
                faultCodeTypes = ((MtFaultCodeTypes)xserial.Deserialize(new StringReader(xDoc.ToString()))).FaultCodeTypes.OrderBy(x => x.Name).ToList();
            }

            return faultCodeTypes;
        }

        public static List<FaultCodeDetail> DeserializeFaultCodeDetails(string xmlData)
        {
            List<FaultCodeDetail> faultCodeDetailList = new List<FaultCodeDetail>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(xmlData);
                
                XmlSerializer xserial = new XmlSerializer(typeof(MtFaultCodeDetails));

                faultCodeDetailList = ((MtFaultCodeDetails)xserial.Deserialize(new StringReader(xDoc.ToString()))).FaultCodeDetails.OrderBy(x => x.Name).ToList();
            }

            return faultCodeDetailList;
        }
    }
}
