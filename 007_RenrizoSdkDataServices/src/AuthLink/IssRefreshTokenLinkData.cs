/*
 * Wraps a refresh token, passed to the constructor, that serializes as a JSON object with one
 * PascalCase RefreshToken key.
 */
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class IssRefreshTokenLinkData
    {
        public IssRefreshTokenLinkData(string refreshToken)
        {
            RefreshToken = refreshToken;
        }

        [JsonProperty("RefreshToken")]
        public string RefreshToken { get; set; }
    }
}
