/// <summary>
/// Adds a retry delay to the service failure result, as a string set after construction; the
/// constructor passes every argument unchanged to IssFailureResult.
/// </summary>
internal class DetailedIssFailureResult : IssFailureResult
{
    private string retryDelay;

    public DetailedIssFailureResult(Renrizo.Sdk.DataServices.IM1Response response, Renrizo.Sdk.DataServices.AuthLink.IssHttpStatusCode statusCode, string errorCode, string errorDescription, string requestId)
        : base(response, statusCode, errorCode, errorDescription, requestId)
    {
    }

    public string RetryDelay
    {
        get { return retryDelay; }
        set { retryDelay = value; }
    }
}
