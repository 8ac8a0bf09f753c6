namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// Defines the possible results of a VIN check.
    /// </summary>
    public enum VinCheckStatus
    {
        /// <summary>
        /// No valid checks have been performed on the VIN.
        /// </summary>
        None = 0,

        /// <summary>
        /// The VIN is valid.
        /// </summary>
        Valid,

        /// <summary>
        /// The VIN is blank.
        /// </summary>
        Empty,

        /// <summary>
        /// The VIN is less than 17 characters in length.
        /// </summary>
        TooShort,

        /// <summary>
        /// The VIN is more than 17 characters in length.
        /// </summary>
        TooLong,

        /// <summary>
        /// The VIN contains invalid characters.
        /// </summary>
        InvalidCharacters,

        /// <summary>
        /// The VIN has the wrong check digit.
        /// </summary>
        InvalidCheckDigit,

        /// <summary>
        /// The VIN contains numbers with the same value repeated. For example, "6666666666666666661".
        /// </summary>
        RepeatingNumber
    }
}
