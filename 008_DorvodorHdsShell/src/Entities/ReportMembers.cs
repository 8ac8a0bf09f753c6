using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>The vehicle datapoints the diagnostic report heads its pages with.</summary>
    public static class DatapointIdentifiers
    {
        public static readonly Udi Make = Udi.Make;
        public static readonly Udi Vin = Udi.Vin;

        /// <summary>The first value a connected module gives for the datapoint, else empty.</summary>
        public static string GetDatapointValue(this Udi udi) =>
            ServiceLocator.GetService<IXvdsClient>().Modules.Select(m => m.GetDatapoint(udi)?.Value).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? string.Empty;
    }

    /// <summary>The date span the report covers: 0 for the current data (with the data log), else the number of days back.</summary>
    public class EventStore
    {
        private static readonly EventStore instance = new EventStore();

        public static EventStore GetInstance() => instance;

        public int DateSetting { get; set; }

        public int GetDateSettting() => DateSetting;

        public string GetDateStringSelected() => DateSetting == 0 ? DateTime.Now.ToShortDateString() : DateTime.Now.AddDays(-DateSetting).ToShortDateString() + " - " + DateTime.Now.ToShortDateString();
    }

    public static class EmptyReportObject
    {
        /// <summary>An empty module list, for a report with no module data.</summary>
        public static List<ReportXvdsModule> EmptyXvdsModuleList => new List<ReportXvdsModule>();
    }

    public static class HdsCorePersistentIdentifiers
    {
        public const string LogReportV2Access = "LogReportV2Access";
    }

    public static class ReportSettings
    {
        /// <summary>The user setting stored under the module's name, or null where there is none.</summary>
        public static System.Configuration.SettingsProperty GetIdatapoint(this ISettingsService settings, string name) => Settings.Default.Properties[name];

        /// <summary>A boolean user setting; false where there is no such setting.</summary>
        public static bool GetBooleanSetting(this ISettingsService settings, string name) => Settings.Default.Properties[name] != null && Settings.Default[name] is bool value && value;

        extension(IXvdsModule module)
        {
            /// <summary>The module's trip datapoints (see ModuleService.GetTripDatapoints).</summary>
            public IList<IXvdsDatapoint> TripData => ServiceLocator.GetService<IModuleService>().GetTripDatapoints(module);

            public IList<string> TripDataDisplayNames => module.TripData.Select(d => d.LongDescription).ToList();
        }
    }
}
