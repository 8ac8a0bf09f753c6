/*
 * Shapes for Newtonsoft.Json deserialization: a wrapper whose "Issues" array holds news issues,
 * each with date, topic, text, type, image source, link and a new flag.
 */
using System;
using Newtonsoft.Json;

namespace Dorvodor.Hds.Shell.Models
{
    public class TechKnowNewsIssues
    {
        [JsonProperty("Issues")]
        public TechKnowNewsIssue[] Issues { get; set; }
    }

    public class TechKnowNewsIssue
    {
        public DateTime IssueDt { get; set; }
        public string Topic { get; set; }
        public string Issue { get; set; }
        public string IssueType { get; set; }
        public string ImageSource { get; set; }
        public string IssueUrl { get; set; }
        public bool IsNew { get; set; }
    }
}
