/*
 * Maps a JSON search-terms response whose term array holds entries with type, name and systemType.
 * Newtonsoft.Json fills these by their JsonProperty names, so the C# names can differ from the
 * JSON keys, as Terms does from term. A key missing from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect.Entities
{
    public class TruckDiagnosticsTerm
    {
        /// <summary>
        /// This is the name of the type of term (programByCode, programBySymptom, cpSymptomProfile, cpCtc)
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// This is the description of the term used in the search, it will be some column header such as Component,
        /// DTC Code, Symptom, Problem Statement
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// This is the system type of the code search
        /// </summary>
        [JsonProperty("systemType")]
        public string SystemType { get; set; }
    }

    public class TruckDiagnosticsTerms
    {
        #region Public Properties
        [JsonProperty("term")]
        public TruckDiagnosticsTerm[] Terms { get; set; }        
        #endregion Public Properties
    }
}
