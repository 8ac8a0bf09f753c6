/*
 * Sharing service error codes with explicit values, ten apart from 1000 to 1080, so reordering
 * members does not change them.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public enum SharingApiErrorCodes
    {
        EmailDomainWasDeletedOrNotFound = 1000,
        EmailDomainWasNotApprovedYet = 1010,
        EmailDomainWasRejected = 1020,
        SecretCodeIsIncorrect = 1030,
        SecretCodeIsExpired = 1040,
        SecretCodeIsInvalid = 1050,
        EmailIsInvalid = 1060,
        StatusIsInvalid = 1070,
        SharingOptionIsInvalid = 1080
    }
}
