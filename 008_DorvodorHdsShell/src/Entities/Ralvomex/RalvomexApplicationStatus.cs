/*
 * Bit flags for an application's install and download states; one value can hold several states at
 * once.
 */
using System;

namespace Dorvodor.Hds.Shell.Entities.Ralvomex
{
  [Flags]
  public enum RalvomexApplicationStatus
  {
    None              = 0,
    Installed         = (1 << 0),
    Update            = (1 << 1),
    Downloading       = (1 << 2),
    Downloaded        = (1 << 3),
    Installing        = (1 << 4),
    InstallCancelled  = (1 << 5),
    InstallFailed     = (1 << 6),
    DownloadCancelled = (1 << 7),
    DownloadFailed    = (1 << 8),
    Current           = Installed,
    /// <summary>
    /// Equals 3 (Installed plus Update), so a value with Update also passes HasFlag(Current).
    /// </summary>
    UpdateAvailable   = Installed | Update,
  }
}
