using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    public interface IXvdsCategory
    {
        int CategoryId { get; }
        short CategoryIndex { get; }
        string Description { get; }
        IXvdsModule Module { get; }
        string SymbolicName { get; }
        XvdsCategoryType Type { get; }
        short VehicleIndex { get; }

        IXvdsDatapoint CreateDatapoint(uint id);
        IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes, bool visibleOnly, bool enabledOnly);
        IList<IXvdsDatapoint> GetDatapoints(DatapointAttributes attributes);
        IList<IXvdsDatapoint> GetDatapoints();
        bool Select();
        /// <summary>The category's name: its long description.</summary>
        string Name { get; }
        /// <summary>All datapoints of the category, with their descriptions.</summary>
        IList<IXvdsDatapoint> Datapoints { get; }
        /// <summary>The module's programmable (calibration) categories.</summary>
        IList<IXvdsCategory> Calibrations { get; }
    }
}
