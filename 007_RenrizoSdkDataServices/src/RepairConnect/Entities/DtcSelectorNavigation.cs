/*
 * Maps a named code selector navigation node from JSON, holding the array of actions a caller can
 * follow.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect.Entities
{
    public class DtcSelectorNavigation
    {
        #region Public Properties
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("actions")]
        public DtcSelectorAction[] Actions { get; set; }
        #endregion Public Properties
    }
}
