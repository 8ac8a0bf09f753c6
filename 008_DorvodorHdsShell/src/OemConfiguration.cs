/// <summary>
/// Immutable set of OEM service settings: base URL, API key, client credentials and OEM id are
/// fixed in the constructor and exposed read-only. All arguments are strings, so swapped positions
/// compile silently; oemId comes last.
/// </summary>
internal class OemConfiguration
{
    private readonly string baseUrl;
    private readonly string apiKey;
    private readonly string clientId;
    private readonly string clientSecret;
    private readonly string oemId;

    public OemConfiguration(string baseUrl, string apiKey, string clientId, string clientSecret, string oemId)
    {
        this.baseUrl = baseUrl;
        this.apiKey = apiKey;
        this.clientId = clientId;
        this.clientSecret = clientSecret;
        this.oemId = oemId;
    }

    public string OemId { get { return this.oemId; } }

    public string BaseUrl { get { return this.baseUrl; } }

    public string ApiKey { get { return this.apiKey; } }

    public string ClientId { get { return this.clientId; } }

    public string ClientSecret { get { return this.clientSecret; } }
}
