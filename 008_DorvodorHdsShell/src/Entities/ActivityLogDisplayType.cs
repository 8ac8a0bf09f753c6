/*
 * Names the kinds of activity-log content a view shows, with None last.
 */
namespace Dorvodor.Hds.Shell.Entities
{
  public enum ActivityLogDisplayType
  {
    Components   = 0,
    Faults       = 1,
    LifeTripData = 2,
    None         = 3,
  }
}
