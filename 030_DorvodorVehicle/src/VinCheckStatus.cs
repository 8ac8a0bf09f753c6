/*
 * Names VIN check results; None is 0, so an unassigned status reads None, not Valid.
 */
namespace Dorvodor.Vehicle
{
    public enum VinCheckStatus
    {
        None,
        Valid,
        Empty,
        TooShort,
        TooLong,
        InvalidCharacters,
        InvalidCheckDigit,
        RepeatingNumber
    }
}
