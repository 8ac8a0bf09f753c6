/*
 * State of each calibration password level: not requested, accepted, requested, or rejected.
 */
namespace Dorvodor.Hds.Plugin.Mbe.Entities
{
    public enum PasswordState
    {
        Default = 0,
        Entered = 1,
        Ask = 2,
        Incorrect = 3,
    }
}
