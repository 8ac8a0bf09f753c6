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
    }
}
