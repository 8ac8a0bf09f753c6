/*
 * Status codes from the ISS gateway, numbered as HTTP codes, so a cast from HttpStatusCode maps
 * 403 to AccessDenied.
 */
namespace MIMELOR.Authorization
{
    /// <summary>
    /// Defines ISS http status code constant.
    /// </summary>
    public enum IssHttpStatusCode
    {
        Success = 200,
        MalformedRequest = 400,
        Unauthorized = 401,
        AccessDenied = 403,
        ServiceTimeout = 502,
        OemError = 503,
        EndpointTimeout = 504,
        AutoAuthError=450
    }
}
