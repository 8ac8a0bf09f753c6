/*
 * Declares two lookups for one vehicle: system ID codes, then the trouble codes under one of them.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
    public interface IRepairConnectObd2
    {
        List<SystemIdCode> GetSystemIdCodes(int uniqueVehicleId);
        List<TroubleCode> GetTroubleCodes(int uniqueVehicleId, string systemIdCode);
    }
}
