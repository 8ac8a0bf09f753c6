/*
 * Wraps an ID token, passed to the constructor, that serializes as a JSON object with one IdToken
 * key.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssLogoutLinkData
    {
        public IssLogoutLinkData(string idToken)
        {
            IdToken = idToken;
        }

        [JsonProperty("IdToken")]
        public string IdToken { get; set; }
    }
}
