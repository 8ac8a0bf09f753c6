/*
 * Pulls image references out of Renrizo facet XML and HTML, and decodes image payloads carried in
 * graphic-image XML. GetImageItems and GetImageItemsFromHtml each build a fresh list of ImageItem
 * records and call IsImageInList so that only the first item per Id is kept. The three Decode
 * methods share one pattern: parse with no resolver, take the first IMAGE element in the
 * GraphicImage namespace and read its VALUE attribute. They return null when the input is empty or
 * that attribute is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Text.RegularExpressions;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;

namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Type given to figure items whose GRAPHICTYPE is outside the accepted set and to every
        /// item built from HTML; it is an empty string, not null.
        /// </summary>
        public static string DefaultImageType => string.Empty;

        /// <summary>
        /// Builds a list of image items referenced in a Renrizo XML stream.
        /// </summary>
        /// <param name="xmlData">Renrizo XML data (from which image names will be parsed)</param>
        /// <returns>A list of image items</returns>
        public static List<ImageItem> GetImageItems(string xmlData)
        {
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver stops LoadXml from fetching external DTDs or entities named in
            // the input.
            doc.XmlResolver = null;
            List<ImageItem> imageItemList = new List<ImageItem>();

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // Binding the "xsd" prefix lets the XPath queries match FIGURE, GRAPHIC and CAPTION in
            // the facet-data namespace, because an unprefixed XPath name matches only elements in
            // no namespace.
            nsmgr.AddNamespace("xsd", "http://Renrizo.com/RenrizoService/FacetData.xsd");

            // Null or empty input skips parsing and returns an empty list; malformed XML makes
            // LoadXml throw XmlException.
            if (!string.IsNullOrEmpty(xmlData))
            {
                doc.LoadXml(xmlData);

                foreach (XmlNode imageNode in doc.SelectNodes("//xsd:FIGURE", nsmgr))
                {
                    // One item per FIGURE. When a figure has several GRAPHIC descendants, each
                    // overwrites Id and Type in turn, so the last graphic carrying the attribute
                    // wins. Id and Type stay unset when no GRAPHIC supplies them.
                    ImageItem imageItem = new ImageItem();
                    // build the list of images to iterate on
                    foreach (XmlNode figureNode in imageNode.SelectNodes(".//xsd:GRAPHIC", nsmgr))
                    {
                        if (figureNode.SelectSingleNode("@GRAPHICNAME") != null)
                        {
                            imageItem.Id = figureNode.SelectSingleNode("@GRAPHICNAME").Value; //gif name
                            // Example: GRAPHICNAME "G1234" yields Id "1234". Only one leading G is
                            // removed, and the check is case-sensitive, so "g1234" is kept whole.
                            if (imageItem.Id.StartsWith("G"))
                            {
                                imageItem.Id = imageItem.Id.Substring(1); //remove leading G from image id
                            }
                        }
                        if (figureNode.SelectSingleNode("@GRAPHICTYPE") != null)
                        {
                            var graphicType = figureNode.SelectSingleNode("@GRAPHICTYPE").Value.ToUpper();
                            // The comparison uses the upper-cased value, so "jpg" and "JPG" are
                            // both accepted and stored as "JPG". Any other value, such as "BMP",
                            // falls back to DefaultImageType. A GRAPHIC with no GRAPHICTYPE
                            // attribute leaves Type untouched.
                            if (graphicType == "GIF" || graphicType == "JPG" || graphicType == "PNG" || graphicType == "SVG" || graphicType == "SVGZ" || graphicType == "SWF")
                            {
                                imageItem.Type = figureNode.SelectSingleNode("@GRAPHICTYPE").Value.ToUpper();  //image type (GIF or JPG)
                            }
                            else
                            {
                                imageItem.Type = DefaultImageType;
                            }
                        }
                    }

                    // Only the first CAPTION below the figure is used, and InnerText joins the
                    // text of all its descendants.
                    XmlNode captionNode = imageNode.SelectSingleNode(".//xsd:CAPTION", nsmgr);
                    if (captionNode != null)
                    {
                        imageItem.Caption = captionNode.InnerText;
                    }

                    // A figure whose Id is already listed is dropped along with its caption, so
                    // the first figure per Id keeps its caption. Items with no Id share a null
                    // key, so at most one of them is kept.
                    if (!IsImageInList(imageItemList, imageItem.Id))
                    {
                        imageItemList.Add(imageItem);  //Add item to list
                    }
                }

                // Find embedded SVG graphics
                foreach (XmlNode svgNode in doc.SelectNodes("//SVG"))
                {
                    // The unprefixed //SVG query matches SVG elements in no namespace only. These
                    // items get no Type or Caption, and their GRAPHICNAME keeps any leading G.
                    // They are checked against the ids already gathered from figures, so a
                    // repeated id is skipped.
                    var imageItem = new ImageItem();
                    if (svgNode.SelectSingleNode("@GRAPHICNAME") != null)
                    {
                        imageItem.Id = svgNode.SelectSingleNode("@GRAPHICNAME").Value; //graphic name
                    }

                    if (!IsImageInList(imageItemList, imageItem.Id))
                    {
                        imageItemList.Add(imageItem);  //Add item to list
                    }
                }
            }

            return imageItemList;
        }

        public static List<ImageItem> GetImageItemsFromHtml(string htmlData)
        {
            List<ImageItem> imageItemList = new List<ImageItem>();

            // Group 1 captures the src value up to the first quote, space or '>', and that value
            // must be followed by a space or quote. An unquoted src written directly before '>' is
            // therefore not matched. Matching ignores case.
            const string pattern = "<img[^>]*?src\\s*=\\s*[\"']?([^'\" >]+?)[ '\"][^>]*?>";
            foreach (Match match in Regex.Matches(htmlData, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string src = match.Groups[1].Value;
                // Only the text after the last '/' becomes the Id, and a src with no '/' is
                // skipped. Example: "images/G0042.gif" gives Id "0042.gif", with its extension
                // kept.
                var splitPoint = src.LastIndexOf('/');
                if (splitPoint != -1)
                {
                    var imageItem = new ImageItem();
                    imageItem.Id = src.Substring(splitPoint + 1);
                    if (imageItem.Id.StartsWith("G"))
                    {
                        imageItem.Id = imageItem.Id.Substring(1); //remove leading G from image id
                    }
                    imageItem.Type = DefaultImageType;
                    if (!IsImageInList(imageItemList, imageItem.Id))
                    {
                        imageItemList.Add(imageItem);  //Add item to list
                    }
                }
            }

            return imageItemList;
        }

        /// <summary>
        /// Checks to see if an image name is already in the list of image item references.
        /// </summary>
        /// <param name="images">The list of image items</param>
        /// <param name="imageName">Image name to look for</param>
        /// <returns>True if the image is in the list, False if not found in the list</returns>
        private static bool IsImageInList(IList<ImageItem> images, string imageName)
        {
            // Ids are compared with ordinal string equality, and a null imageName matches items
            // whose Id is null. FirstOrDefault yields false when nothing matches. Each call scans
            // the list until it finds a match, so building n items costs up to O(n²) comparisons.
            return images.Where(ip => ip.Id == imageName).Select(ip => true).FirstOrDefault();
        }

        /// <summary>
        /// Decodes a bitmap image from a hex bitmap string in an XML data stream.
        /// </summary>
        /// <param name="xmlData">Contains hex encoded bitmap</param>
        /// <returns>The decoded bitmap image</returns>
        public static Bitmap DecodeImageFromXml(string xmlData)
        {
            Bitmap decodedBitmap = null;
            XmlDocument imgDoc = new XmlDocument();
            imgDoc.XmlResolver = null;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(imgDoc.NameTable);
            nsmgr.AddNamespace("xsd", "http://Renrizo.com/RenrizoService/GraphicImage.xsd");

            if (!string.IsNullOrEmpty(xmlData))
            {
                imgDoc.LoadXml(xmlData);

                // Only the first IMAGE element in the GraphicImage namespace is read; any later
                // ones are ignored.
                XmlNode imageNode = imgDoc.SelectSingleNode("//xsd:IMAGE", nsmgr);

                if (imageNode?.SelectSingleNode("@VALUE") != null)
                {
                    // VALUE holds base64 text. Invalid base64 throws FormatException, and bytes in
                    // an unsupported image format make the Bitmap constructor throw. The
                    // MemoryStream is not disposed here, because a Bitmap needs its source stream
                    // to stay open for its lifetime.
                    decodedBitmap = new Bitmap(new MemoryStream(Convert.FromBase64String(imageNode.SelectSingleNode("@VALUE").Value)));
                }
            }
            return decodedBitmap;
        }

        /// <summary>
        /// Returns the VALUE attribute text unchanged, without base64 decoding, or null when the
        /// input is empty or no IMAGE element has a VALUE.
        /// </summary>
        public static string DecodeSvgImageFromXml(string xmlData)
        {
            string result = null;
            XmlDocument imgDoc = new XmlDocument();
            imgDoc.XmlResolver = null;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(imgDoc.NameTable);
            nsmgr.AddNamespace("xsd", "http://Renrizo.com/RenrizoService/GraphicImage.xsd");

            if (!string.IsNullOrEmpty(xmlData))
            {
                imgDoc.LoadXml(xmlData);

                XmlNode imageNode = imgDoc.SelectSingleNode("//xsd:IMAGE", nsmgr);
                {
                    if (imageNode?.SelectSingleNode("@VALUE") != null)
                    {
                        result = imageNode.SelectSingleNode("@VALUE").Value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same lookup as DecodeSvgImageFromXml, but base64-decodes VALUE into raw bytes.
        /// Invalid base64 throws FormatException.
        /// </summary>
        public static byte[] DecodeSvgImageDataFromXml(string xmlData)
        {
            byte[] result = null;
            XmlDocument imgDoc = new XmlDocument();
            imgDoc.XmlResolver = null;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(imgDoc.NameTable);
            nsmgr.AddNamespace("xsd", "http://Renrizo.com/RenrizoService/GraphicImage.xsd");

            if (!string.IsNullOrEmpty(xmlData))
            {
                imgDoc.LoadXml(xmlData);

                XmlNode imageNode = imgDoc.SelectSingleNode("//xsd:IMAGE", nsmgr);
                {
                    if (imageNode?.SelectSingleNode("@VALUE") != null)
                    {
                        result = Convert.FromBase64String(imageNode.SelectSingleNode("@VALUE").Value);
                    }
                }
            }
            return result;
        }
    }
}
