/*
 * Selects the short, long or alternate form of a description; Short is the default.
 */
namespace Dorvodor.Xvds
{
    public enum DescriptionType
    {
        Short = 0,
        Long = 1,
        Alternate = 2,
    }
}
