/*
 * Runs an update checker that is started and stopped, lists available apps, counts updates and
 * reports whether it is connected.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.RalvomexCylatoServiceReference;
using Dorvodor.Hds.Shell.Models.Ralvomex;

namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
  public interface IRalvomexOemAppUpdateService
  {
    event EventHandler CheckForUpdatesCompleted;
    event EventHandler NumberOfUpdatesChanged;
    /// <summary>
    /// The changed app model itself is passed as the event argument.
    /// </summary>
    event EventHandler<RalvomexApplicationModel> AppStatusUpdated;
    List<RalvomexApplicationModel> AvailableApps { get; }
    bool Connected { get; }
    int NumberOfUpdates { get; }
    void CheckForUpdates();
    void Start();
    void Stop();
  }
}
