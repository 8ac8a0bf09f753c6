/*
 * Turns XML text into sorted lists of MidCode, PidCode, SidCode or FmiCode records. Each method
 * parses the text with XDocument, feeds the re-serialized markup to an XmlSerializer built for its
 * container type, and copies that container's list ordered by Id. The four methods share no state
 * and need no call order.
 */
using System.Collections.Generic;
using System.Linq;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
	public class MtJ1587Helper
	{
		public static List<MidCode> DeserializeMidCodes(string xmlData)
		{
			List<MidCode> midCodes = new List<MidCode>();
			// Null or empty input skips parsing and returns the empty list made above, so callers
			// get an empty list rather than null.
			if (!string.IsNullOrEmpty(xmlData))
			{
				// Malformed XML throws here from XDocument.Parse, before the serializer is
				// created.
				XDocument doc = XDocument.Parse(xmlData);
				XmlSerializer deserializer = new XmlSerializer(typeof(MtMidCodes));
				MtMidCodes deserializedCodes = (MtMidCodes)deserializer.Deserialize(new StringReader(doc.ToString()));
				// OrderBy is stable, so entries with equal Id keep their document order; for Ids
				// 7, 2, 7 the result is 2, 7, 7.
				midCodes = deserializedCodes.MidCodes.OrderBy(x => x.Id).ToList();
			}
			return midCodes;
		}

		public static List<PidCode> DeserializePidCodes(string xmlData)
		{
			List<PidCode> pidCodes = new List<PidCode>();
			if (!string.IsNullOrEmpty(xmlData))
			{
				XDocument doc = XDocument.Parse(xmlData);
				XmlSerializer deserializer = new XmlSerializer(typeof(MtPidCodes));
				MtPidCodes deserializedCodes = (MtPidCodes)deserializer.Deserialize(new StringReader(doc.ToString()));
				pidCodes = deserializedCodes.PidCodes.OrderBy(x => x.Id).ToList();
			}
			return pidCodes;
		}

		public static List<SidCode> DeserializeSidCodes(string xmlData)
		{
			List<SidCode> sidCodes = new List<SidCode>();
			if (!string.IsNullOrEmpty(xmlData))
			{
				XDocument doc = XDocument.Parse(xmlData);
				XmlSerializer deserializer = new XmlSerializer(typeof(MtSidCodes));
				MtSidCodes deserializedCodes = (MtSidCodes)deserializer.Deserialize(new StringReader(doc.ToString()));
				sidCodes = deserializedCodes.SidCodes.OrderBy(x => x.Id).ToList();
			}
			return sidCodes;
		}

		public static List<FmiCode> DeserializeFmiCodes(string xmlData)
		{
			List<FmiCode> fmiCodes = new List<FmiCode>();
			if (!string.IsNullOrEmpty(xmlData))
			{
				XDocument doc = XDocument.Parse(xmlData);
				XmlSerializer deserializer = new XmlSerializer(typeof(MtFmiCodes));
				MtFmiCodes deserializedCodes = (MtFmiCodes)deserializer.Deserialize(new StringReader(doc.ToString()));
				fmiCodes = deserializedCodes.FmiCodes.OrderBy(x => x.Id).ToList();
			}
			return fmiCodes;
		}
	}
}
