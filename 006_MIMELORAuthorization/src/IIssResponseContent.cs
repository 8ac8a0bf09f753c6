/*
 * Error content contract for ISS and secure gateway responses: message, error code and error
 * description.
 */
using System;
using System.Linq;

namespace MIMELOR.Authorization
{
    /// <summary>
    /// Attribute error from IIS and securegateway portal
    /// </summary>
    public interface IIssResponseContent
    {
        string Message { get; set; }
        string ErrorCode { get; set; }
        string ErrorDescription { get; set; }
    }

}
