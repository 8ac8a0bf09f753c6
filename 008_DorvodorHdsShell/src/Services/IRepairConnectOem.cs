/*
 * Declares a single lookup that returns the OEM code list for one vehicle.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
    public interface IRepairConnectOem
    {
        List<OemCode> GetOemCodes(int uniqueVehicleId);
    }
}
