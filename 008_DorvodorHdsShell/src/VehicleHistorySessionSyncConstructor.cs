using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
using System.Collections.Generic;

internal interface IVehicleSessionItemConstructor
{
    /// <summary>
    /// Implementations change the passed session in place and return nothing, so the caller keeps
    /// working with the same session object.
    /// </summary>
    void ConstructItemsOn(VehicleSessionDto session);
}

internal class VehicleSessionItemBuilderCollection
{
    /// <summary>
    /// A plain list, so it keeps insertion order and allows the same constructor to appear twice.
    /// </summary>
    private List<IVehicleSessionItemConstructor> _vehicleHistorySessionSyncs;
}

internal partial class VehicleSessionItemBuilderA : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderB : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderC : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderD : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderE : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderF : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderG : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderH : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}

internal partial class VehicleSessionItemBuilderI : IVehicleSessionItemConstructor
{
    private readonly VehicleHistorySessionSync _vehicleHistorySessionSync;
}
