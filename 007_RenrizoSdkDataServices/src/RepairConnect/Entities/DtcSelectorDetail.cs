/*
 * Maps a single name/value pair from the details array of a code selector action.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect.Entities
{
    public class DtcSelectorDetail
    {
        #region Public Properties
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
        #endregion Public Properties
    }
}
