/*
 * Turns XML text into lists of SaCode or SpnCode records sorted by Id, the same way for both:
 * empty input yields an empty list, and other text is parsed, re-serialized and deserialized into
 * a container type.
 */
using System.Collections.Generic;
using System.Linq;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
	public class MtJ1939Helper
	{
		
		public static List<SaCode> DeserializeSaCodes(string xmlData)
		{
			List<SaCode> saCodes = new List<SaCode>();
			if (!string.IsNullOrEmpty(xmlData))
			{
				// XDocument.Parse throws on malformed text; the ToString output handed to the
				// serializer carries no XML declaration.
				XDocument doc = XDocument.Parse(xmlData);
				XmlSerializer deserializer = new XmlSerializer(typeof(MtSaCodes));
				MtSaCodes deserializedCodes = (MtSaCodes)deserializer.Deserialize(new StringReader(doc.ToString()));
				saCodes = deserializedCodes.SaCodes.OrderBy(x => x.Id).ToList();
			}
			return saCodes;
		}

		public static List<SpnCode> DeserializeSpnCodes(string xmlData)
		{
			List<SpnCode> spnCodes = new List<SpnCode>();
			if (!string.IsNullOrEmpty(xmlData))
			{
				XDocument doc = XDocument.Parse(xmlData);
				XmlSerializer deserializer = new XmlSerializer(typeof(MtSpnCodes));
				MtSpnCodes deserializedCodes = (MtSpnCodes)deserializer.Deserialize(new StringReader(doc.ToString()));
				spnCodes = deserializedCodes.SpnCodes.OrderBy(x => x.Id).ToList();
			}
			return spnCodes;
		}

	}
}
