using Newtonsoft.Json;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Represents an request to create an inheritance token.
    /// </summary>
    public class M1InheritanceTokenRequestData
    {
        /// <summary>
        /// The JSON names map to the attributed properties, not to these fields.
        /// </summary>
        private string _dependantApplicationCode;

        private string _dependantUsername;

        private string _dependantPassword;

        private string _dependantAccount;

        /// <summary>
        /// Gets the Application Code identifying the dependant application.
        /// </summary>
        [JsonProperty("dependant_application_code")]
        public string DependantApplicationCode
        {
            // The setter is private. The JsonProperty attribute still lets Newtonsoft.Json assign
            // it on deserialization, but other code cannot set it after construction.
            get;
            private set;
        }

        /// <summary>
        /// Gets the Application User Identifier of the dependant user.
        /// </summary>
        [JsonProperty("dependant_username")]
        public string DependantUsername
        {
            // Same private-setter rule: the value is filled only through deserialization.
            get;
            private set;
        }

        /// <summary>
        /// Gets the password of the dependant user.
        /// </summary>
        [JsonProperty("dependant_password")]
        public string DependantPassword
        {
            // Holds a password in plain text on the wire payload, so avoid logging instances.
            get;
            private set;
        }

        /// <summary>
        /// Gets the authenticated user's account number.
        /// </summary>
        [JsonProperty("dependant_account")]
        public string DependantAccount
        {
            // Serialized as "dependant_account", despite the summary calling it the authenticated
            // user's account.
            get;
            private set;
        }
    }
}
