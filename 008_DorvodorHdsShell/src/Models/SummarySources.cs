using System.Collections.Generic;
using System.Linq;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
    public enum DatapointTypes
    {
        Calibration
    }

    /// <summary>
    /// A module once, however many times the vehicle reported it.
    /// </summary>
    public class NotRedundantModule
    {
        public NotRedundantModule(IXvdsModule module)
        {
            Module = module;
        }

        public IXvdsModule Module { get; }

        public string ModuleName => Module.Name;
    }

    /// <summary>
    /// An identifier the summary lists: its place, its name and the module it comes from ("uniqueId-sourceAddress").
    /// </summary>
    public class SummaryDatapoint
    {
        public int Index { get; set; }

        public string AssignedName { get; set; }

        public string Source { get; set; }
    }

    public static class SummaryDataExtensions
    {
        /// <summary>
        /// The identifiers of each connected module, in module order: software id, calibration id and CVN.
        /// </summary>
        public static List<SummaryDatapoint> GetDataPoints(this IDatapointService datapointService, DatapointTypes type)
        {
            var names = new[] { FormatCommonMessages.SwId, FormatCommonMessages.CalibrationId, FormatCommonMessages.Cvn };
            return ServiceLocator.GetService<IXvdsClient>().Modules
                .SelectMany(m => names.Select(name => new { source = m.ModuleDescriptor.UniqueId + "-" + m.EcuId, name }))
                .Select((d, i) => new SummaryDatapoint { Index = i, AssignedName = d.name, Source = d.source })
                .ToList();
        }

        /// <summary>
        /// The module's value of the identifier, or null when the module has none.
        /// </summary>
        public static object GetValue(this IXvdsModule module, Udi udi)
        {
            IXvdsDatapoint datapoint = module.GetDatapoint(udi);
            datapoint?.UpdateAttributes(DatapointAttributes.Value);
            return string.IsNullOrEmpty(datapoint?.Value) ? null : datapoint.Value;
        }
    }
}
