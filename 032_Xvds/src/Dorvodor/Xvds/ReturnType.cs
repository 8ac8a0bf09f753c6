namespace Dorvodor.Xvds
{
    /// <summary>
    /// Represents the data type being returned by an <see cref="IXvdsDatapoint"/> instance.
    /// </summary>
    public enum ReturnType
    {
        /// <summary>
        /// The numbering starts at 1, so the default value 0 is not a valid return type.
        /// </summary>
        Formatted = 1,          // return string formatted
        Value = 2,              // return physical value
        Raw = 3                 // return raw vales (bytes)
    }
}
