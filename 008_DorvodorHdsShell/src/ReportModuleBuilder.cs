/*
 * Static class holding a single shared, private list of report modules.
 */
using Dorvodor.Hds.Shell.Entities;
using System.Collections.Generic;

internal static class ReportModuleBuilder
{
    private static List<ReportXvdsModule> _modules;
}
