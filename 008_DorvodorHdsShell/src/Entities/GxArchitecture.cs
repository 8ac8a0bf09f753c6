/*
 * Two architecture choices; New is 0, so it is the default value.
 */
namespace Dorvodor.Hds.Shell.Entities
{
  public enum GxArchitecture
  {
    New = 0,
    Old = 1,
  }
}
