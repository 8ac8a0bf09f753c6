using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace Renrizo.Sdk.DataServices.RepairConnect.Helpers
{
    /// <summary>
    /// An extension for the RepairInformationGroupParts class to provide easier access to image data.
    /// </summary>
    public static class HtmlImageHelper
    {
        /// <summary>
        /// Gets Image information given a Narrative large report or header front matter HTML blob. 
        /// Note: The viewer depends on the href for linking information. Do not change them unless testing in the HTML viewer.
        /// </summary>
        /// <param name="htmlContent">htmlContent part</param>
        /// <returns>a List of ImageEntry from the content</returns>
        public static List<ImageEntry> GetImageEntries(string htmlContent)
        {
            return HelperImageEntries(htmlContent, false);
        }

        /// <summary>
        /// Gets Image information given a Narrative search result HTML blob with the caption
        /// </summary>
        /// <param name="htmlContent">htmlContent part</param>
        /// <returns>a List of ImageEntry with captions from the content</returns>
        public static List<ImageEntry> GetImageEntriesWithCaptions(string htmlContent)
        {
            return HelperImageEntries(htmlContent, true);
        }

        private static List<ImageEntry> HelperImageEntries(string htmlContent, bool withCaptions)
        {
            string imageRegex = @"<img[^>]*?[href|src]\s*=\s*[""']?(http[^'"" >]+?)[ '""][^>]*?>";
            MatchCollection imgMatches = Regex.Matches(htmlContent, imageRegex, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (withCaptions) // Consider the captions in front matter.
            { 
                string narrativeResumeReportRegex = @"<div class=""FIGURE""(.+[\r\n|\r|\n]+\s*)+?<span class=""CAPTION"">(.+)</span>(.+[\r\n|\r|\n]+\s*)+?" + imageRegex;
                MatchCollection narrativeResumeReportMatches = Regex.Matches(htmlContent, narrativeResumeReportRegex, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                if (imgMatches.Count != narrativeResumeReportMatches.Count)
                {
                    withCaptions = false;
                }
                else
                {
                    imgMatches = narrativeResumeReportMatches;
                }
            }

            List<ImageEntry> imageEntries = new List<ImageEntry>();
            int captionGroup = withCaptions ? 5 : 2;
            foreach (Match img in imgMatches)
            {
                if (img.Groups.Count == captionGroup)
                {
                    string imageHref = img.Groups[captionGroup - 1].Value;

                    // Check for starting /G if it exists, as it will cause functions like GetThumbnail to get a 404
                    int slashPosition = imageHref.LastIndexOf('/');
                    if (slashPosition != -1)
                    {
                        string finalImageHref = imageHref.Substring(slashPosition + 1);
                        if (finalImageHref.StartsWith("G"))
                        {
                            finalImageHref = finalImageHref.Substring(1);
                        }

                        // create the entry.
                        ImageEntry imageEntry = withCaptions ? new ImageEntry(finalImageHref, imageHref, img.Groups[captionGroup - 3].Value.Trim()) : new ImageEntry(finalImageHref, imageHref);
                        if (imageEntries.FirstOrDefault(q => q.Id.Equals(imageEntry.Id)) == null)
                        {
                            imageEntries.Add(imageEntry);
                        }
                    }
                }
            }

            return imageEntries;
        }        
    }
}
