/*
 * Three results of the trial view, with None as the default.
 */
namespace Dorvodor.Hds.Shell.Entities
{
  public enum TrialViewResult
  {
    None     = 0,
    Register = 1,
    Try      = 2,
  }
}
