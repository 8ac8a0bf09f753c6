/*
 * Declares code lookups for one vehicle that narrow from source address codes to SPN codes, then
 * FMI codes.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
    public interface IRepairConnectJ1939
    {
        List<SaCode> GetSourceAddressCodes(int uniqueVehicleId);
        List<SpnCode> GetSpnCodes(int uniqueVehicleId, int saCode);
        List<FmiCode> GetFmiCodes(int uniqueVehicleId, int saCode, int spnCode);
    }
}
