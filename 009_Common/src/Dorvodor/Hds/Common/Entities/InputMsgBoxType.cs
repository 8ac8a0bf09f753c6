namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Types of input message boxes, used to allow varying sets of controls.
    /// </summary>
    public enum InputMsgBoxType
    {
        /// <summary>
        /// Uses the default valid keys set.
        /// </summary>
        Generic = 0,

        /// <summary>
        /// A list of valid keys for string entry.
        /// </summary>
        String = 1,

        /// <summary>
        /// A DropDown box.
        /// </summary>
        DropDown = 2,

        /// <summary>
        /// Allows numeric entry with optional restricted values.
        /// </summary>
        Numeric = 3,

        /// <summary>
        /// Allows the entry of a new password.
        /// </summary>
        ChangePassword = 4,

        /// <summary>
        /// Allows the entry of a current password.
        /// </summary>
        EnterPassword = 5,

        /// <summary>
        /// Allows the entry of a selection from a list of radio buttons.
        /// </summary>
        Radio = 6,
    }
}
