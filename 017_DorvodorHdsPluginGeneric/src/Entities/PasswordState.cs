namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    /// <summary>
    /// Password Entry State
    /// </summary>
    public enum PasswordState
    {
        /// <summary>
        /// Default is 0, so a new state value starts as "no password set".
        /// </summary>
        Default = 0,
        Entered,
        Ask,
        Incorrect
    }
}
