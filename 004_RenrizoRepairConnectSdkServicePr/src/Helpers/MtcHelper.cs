/*
 * Deserializes year, make, model, engine and vehicle lists from service XML after repairing stray
 * ampersands. Every public method first passes its input through FixUnescapedAmpersands, because a
 * bare '&' would make XDocument.Parse throw. XmlSerializer then reads the reserialized document
 * through the matching Mtc root type. Years, makes and models are sorted by Name, while engines
 * and vehicles keep document order. Null or empty input yields an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
    public class MtcHelper
    {
        /// <summary>
        /// Entity names are stored without their '&amp;', because FixUnescapedAmpersands splits on
        /// '&amp;' and each section begins just after it.
        /// </summary>
        private static string[] TrimmedEscapeChars = { "quot;", "apos;", "lt;", "gt;", "amp;" };

        public static List<Year> DeserializeYears(string xmlData)
        {
            var years = new List<Year>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(FixUnescapedAmpersands(xmlData));

                XmlSerializer xserial = new XmlSerializer(typeof(MtcYears));

                years = ((MtcYears)xserial.Deserialize(new StringReader(xDoc.ToString()))).Years.OrderBy(x => x.Name).ToList();
            }

            return years;
        }

        public static List<Make> DeserializeMakes(string xmlData)
        {
            var makes = new List<Make>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(FixUnescapedAmpersands(xmlData));

                XmlSerializer xserial = new XmlSerializer(typeof(MtcMakes));

                makes = ((MtcMakes)xserial.Deserialize(new StringReader(xDoc.ToString()))).Makes.OrderBy(x => x.Name).ToList();
            }

            return makes;
        }

        public static List<Model> DeserializeModels(string xmlData)
        {
            var models = new List<Model>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(FixUnescapedAmpersands(xmlData));

                XmlSerializer xserial = new XmlSerializer(typeof(MtcModels));

                models = ((MtcModels)xserial.Deserialize(new StringReader(xDoc.ToString()))).Models.OrderBy(x => x.Name).ToList();
            }

            return models;
        }

        public static List<Engine> DeserializeEngines(string xmlData)
        {
            var engines = new List<Engine>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(FixUnescapedAmpersands(xmlData));

                XmlSerializer xserial = new XmlSerializer(typeof(MtcEngines));

                engines = ((MtcEngines)xserial.Deserialize(new StringReader(xDoc.ToString()))).Engines.ToList();
            }

            return engines;
        }

        public static List<Vehicle> DeserializeVehicles(string xmlData)
        {
            var vehicles = new List<Vehicle>();

            if (!string.IsNullOrEmpty(xmlData))
            {
                XDocument xDoc = XDocument.Parse(FixUnescapedAmpersands(xmlData));

                XmlSerializer xserial = new XmlSerializer(typeof(MtcVehicles));

                vehicles = ((MtcVehicles)xserial.Deserialize(new StringReader(xDoc.ToString()))).Vehicles.ToList();
            }

            return vehicles;
        }

        /* Escapes '&' characters that do not start one of the known XML entities
           (&quot; &apos; &lt; &gt; &amp;) or a numeric character reference,
           as seen in 2009 VW TOUAREG data. */
        private static string FixUnescapedAmpersands(string xmlData)
        {
            // Text containing no '&' is returned as is, skipping the split and rebuild.
            if (string.IsNullOrEmpty(xmlData) || !xmlData.Contains('&'))
            {
                return xmlData;
            }
            // Split removes every '&'. names[0] is the text before the first one and is copied
            // unchanged, and each later section is re-joined with either "&" or "&amp;". Example:
            // "A & B &amp; C" splits into "A ", " B " and "amp; C", then rebuilds as "A &amp; B
            // &amp; C".
            string[] names = xmlData.Split(new char[] { '&' });
            var result = new StringBuilder(names[0]);

            for (int i = 1; i < (names.Length); i++)
            {
                // Two adjacent ampersands produce an empty section, which counts as unescaped, so
                // "&&lt;" becomes "&amp;&lt;".
                if (CheckUnescapedAmpersand(names[i]))
                {
                    result.Append("&amp;");
                }
                else
                {
                    result.Append("&");
                }
                result.Append(names[i]);
            }

            return result.ToString();
        }

        private static bool CheckUnescapedAmpersand(string dataSection)
        {
            // Decimal and hex character references such as "#38;" or "#x26;" count as already
            // escaped. The ';' must follow the digits directly, or the '&' gets escaped.
            if (Regex.IsMatch(dataSection, "^#(?:[0-9]+|x[0-9a-fA-F]+);"))
            {
                return false;
            }
            // Only the five predefined XML entities are kept. Any other named entity, such as
            // "&nbsp;", has its '&' escaped to "&amp;nbsp;" and is then read as literal text.
            foreach (string str in TrimmedEscapeChars)
            {
                if (dataSection.StartsWith(str))
                {
                    return false;
                }
            }
            return true;
        }

    }
}
