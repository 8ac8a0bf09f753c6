/*
 * Loads and saves a configuration, exposes it through Config, and has a Saved event.
 */
using System;
using Dorvodor.Hds.Shell.Models.Ralvomex;

namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
  public interface IRalvomexConfigurationService
  {
    event EventHandler Saved;
    RalvomexConfig Config { get; }
    void Load();
    void Save();
    bool IsRalvomexConfig();
  }
}
