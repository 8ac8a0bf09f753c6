/*
 * Filters faults by cleared state; All is 0, the default value.
 */
namespace Dorvodor.Xvds
{
    public enum FaultType
    {
        All = 0,
        Cleared = 1,
        NotCleared = 2,
    }
}
