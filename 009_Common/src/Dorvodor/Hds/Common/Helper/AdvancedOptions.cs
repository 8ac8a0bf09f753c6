/*
 * The user's advanced options that the test screens read when they are built.
 */
namespace Dorvodor.Hds.Common.Helper
{
    public static class AdvancedOptions
    {
        /// <summary>
        /// When set, the test screens hand no step preconditions to the precondition view.
        /// </summary>
        public static bool ArePreconditionsDisabled { get; set; }
    }
}
