using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The connected vehicle as its connected modules give it: their protocol, the modules, and their
    /// parameters and fault codes as datapoints.
    /// </summary>
    public interface IXvdsVehicleProtocol
    {
        string Name { get; }
        IList<IXvdsModule> Modules { get; }
        IList<XvdsVehicleDatapoint> Datapoints { get; }
        /// <summary>How often each fault code was taken up, by code.</summary>
        IDictionary<string, int> FaultCodeUsage { get; }
        void IncrementFaultCodeUsage(string code);
    }

    /// <summary>
    /// A fault code table: one fault group of a module, with its event codes as alerts.
    /// </summary>
    public interface IXvdsDataSource
    {
        string Name { get; }
        IXvdsModule Source { get; }
        IList<IXvdsFaultCode> Alerts { get; }
        /// <summary>Hands the code tips of the table's fault codes to the suggestion manager.</summary>
        void Analyze(FaultSuggestionManager manager);
    }
}
