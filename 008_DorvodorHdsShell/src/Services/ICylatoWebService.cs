/*
 * Uploads a summary report file by path; the trial-day count is nullable.
 */
using System;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.CylatoWebReference;

namespace Dorvodor.Hds.Shell.Services
{
  public interface ICylatoWebService
  {
    bool UploadVehicleSummaryReport(String path);
    Int32? GetTrialDaysRemaining();
  }
}
