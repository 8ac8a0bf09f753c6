/*
 * Tells whether a bookmark was set by the user or by a fault.
 */
namespace Dorvodor.Xvds
{
    public enum BookmarkType
    {
        UserInitiated = 0,
        FaultOccurrence = 1,
    }
}
