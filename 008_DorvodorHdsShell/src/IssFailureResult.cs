using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.AuthLink;
using Dorvodor.Hds.Shell.Entities;

/// <summary>
/// This failure result carries the status code, error code, description and request id as the
/// server reported them.
/// </summary>
internal class IssFailureResult : M1Result
{
    private readonly IssHttpStatusCode m_issHttpStatusCode;
    private readonly string m_issErrorCode;
    private readonly string m_issErrorDescription;
    private readonly string m_issRequestId;

    public IssFailureResult(IM1Response response, IssHttpStatusCode statusCode, string errorCode, string errorDescription, string requestId) : base(response)
    {
        m_issHttpStatusCode = statusCode;
        m_issErrorCode = errorCode;
        m_issErrorDescription = errorDescription;
        m_issRequestId = requestId;
    }

    /// <summary>
    /// Gets the HTTP status code from the API server.
    /// </summary>
    public IssHttpStatusCode StatusCode { get { return this.m_issHttpStatusCode; } }

    /// <summary>
    /// Gets the error code sent from the API server.
    /// </summary>
    public string ErrorCode { get { return this.m_issErrorCode; } }

    /// <summary>
    /// Gets the Error description from the IssService
    /// </summary>
    public string IssErrorDescription { get { return this.m_issErrorDescription; } }

    /// <summary>
    /// Gets the request identifier from the IssServer
    /// </summary>
    public string RequestId { get { return this.m_issRequestId; } }

    /// <summary>
    /// Returns true when the request may be retried
    /// </summary>
    public bool IsRetryable { get { return m_issHttpStatusCode == IssHttpStatusCode.SessionLimitExceeded; } }
}
