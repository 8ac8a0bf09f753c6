/*
 * Outcome of an update operation: success, no connection, or failure.
 */
namespace Dorvodor.Registration.Api
{
    public enum UpdateResultCode
    {
        Success,
        NotConnected,
        Fail
    }
}
