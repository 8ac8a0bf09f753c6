using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dorvodor.Xvds.Constants;

namespace Dorvodor.Xvds
{
    internal class XvdsVehicleProtocol : IXvdsVehicleProtocol
    {
        private readonly Func<IList<IXvdsModule>> connectedModules;

        public XvdsVehicleProtocol(Func<IList<IXvdsModule>> connectedModules)
        {
            this.connectedModules = connectedModules;
        }

        public string Name => XvdsClient.GetStringFromProtocol(Modules.FirstOrDefault()?.Protocol ?? Protocol.None);

        public IList<IXvdsModule> Modules => connectedModules();

        public IList<XvdsVehicleDatapoint> Datapoints => Modules.SelectMany(m =>
            m.Datapoints.Select(d => new XvdsVehicleDatapoint(d.Name, DataPointType.Parameter))
                .Concat(XvdsClient.CopyFaultCodes(m).Select(f => new XvdsVehicleDatapoint(f.Name, DataPointType.Fault)))).ToList();

        public IDictionary<string, int> FaultCodeUsage { get; } = new Dictionary<string, int>();

        public void IncrementFaultCodeUsage(string code)
        {
            lock (FaultCodeUsage)
            {
                FaultCodeUsage.TryGetValue(code ?? string.Empty, out var count);
                FaultCodeUsage[code ?? string.Empty] = count + 1;
            }
        }
    }

    /// <summary>
    /// One datapoint of the connected vehicle protocol: a parameter or a fault code, by name.
    /// </summary>
    public class XvdsVehicleDatapoint
    {
        public XvdsVehicleDatapoint(string name, DataPointType dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }

        public DataPointType DataType { get; }
    }

    public static class XvdsVehicleDatapointExtensions
    {
        public static IEnumerable<XvdsVehicleDatapoint> OfDataType(this IEnumerable<XvdsVehicleDatapoint> datapoints, DataPointType dataType) =>
            datapoints.Where(d => d.DataType == dataType);
    }

    /// <summary>
    /// A module's fault group as a fault code table; one instance per module and group, so tables compare by reference.
    /// </summary>
    internal class XvdsFaultCodeTable : IXvdsDataSource
    {
        private static readonly ConditionalWeakTable<IXvdsModule, Dictionary<int, XvdsFaultCodeTable>> Tables = new ConditionalWeakTable<IXvdsModule, Dictionary<int, XvdsFaultCodeTable>>();
        private readonly int groupId;

        private XvdsFaultCodeTable(IXvdsModule module, int groupId)
        {
            Source = module;
            this.groupId = groupId;
        }

        public static IXvdsDataSource Get(IXvdsModule module, int groupId)
        {
            var tables = Tables.GetOrCreateValue(module);
            lock (tables)
            {
                if (!tables.TryGetValue(groupId, out var table))
                {
                    tables[groupId] = table = new XvdsFaultCodeTable(module, groupId);
                }

                return table;
            }
        }

        public string Name => groupId.ToString();

        public IXvdsModule Source { get; }

        public IList<IXvdsFaultCode> Alerts => XvdsClient.CopyFaultCodes(Source).Where(f => f.GroupId == groupId && f.IsEvent).ToList();

        public void Analyze(FaultSuggestionManager manager)
        {
            foreach (var faultCode in XvdsClient.CopyFaultCodes(Source).Where(f => f.GroupId == groupId))
            {
                manager.Suggestions[faultCode.Name] = faultCode.GetCodeTips();
            }
        }
    }

    /// <summary>
    /// The code tips (suggestions) of the fault codes analyzed, by fault name.
    /// </summary>
    public class FaultSuggestionManager
    {
        public IDictionary<string, string> Suggestions { get; } = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
    }
}
