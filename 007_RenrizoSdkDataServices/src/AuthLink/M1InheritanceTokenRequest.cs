/*
 * Builds an inherited-token request for a dependant application, from either a username and
 * password or an account, and writes the values under dependant_* keys.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1InheritanceTokenRequest
    {
        /// <summary>
        /// With credentials, DependantAccount stays null, and with an account, username and
        /// password stay null; under Json.NET's default NullValueHandling the unused keys are still
        /// written as null.
        /// </summary>
        public M1InheritanceTokenRequest(string applicationCode, string username, string password)
        {
            DependantApplicationCode = applicationCode;
            DependantUsername = username;
            DependantPassword = password;
        }
        public M1InheritanceTokenRequest(string applicationCode, string account)
        {
            DependantApplicationCode = applicationCode;
            DependantAccount = account;
        }

        [JsonProperty("dependant_application_code")]
        public string DependantApplicationCode { get; private set; }
        [JsonProperty("dependant_username")]
        public string DependantUsername { get; private set; }
        [JsonProperty("dependant_password")]
        public string DependantPassword { get; private set; }
        [JsonProperty("dependant_account")]
        public string DependantAccount { get; private set; }
    }
}
