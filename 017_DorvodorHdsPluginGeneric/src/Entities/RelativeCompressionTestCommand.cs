/*
 * Holds the relative compression test's reset command code, 250.
 */
namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    public enum RelativeCompressionTestCommand
    {
        ResetValues = 250
    }
}
