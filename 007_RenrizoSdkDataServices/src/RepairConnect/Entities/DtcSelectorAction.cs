/*
 * Maps one named action from a code selector JSON response, with its link and an array of
 * name/value detail entries.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect.Entities
{
    public class DtcSelectorAction
    {
        #region Public Properties
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("details")]
        public DtcSelectorDetail[] Details { get; set; }
        #endregion Public Properties
    }
}
