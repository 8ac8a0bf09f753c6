/*
 * Declares code lookups for one vehicle that narrow from MID codes to PID or SID codes, then FMI
 * codes.
 */
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
    public interface IRepairConnectJ1708
    {
        List<MidCode> GetMidCodes(int uniqueVehicleId);
        List<PidCode> GetPidCodes(int uniqueVehicleId, int midCode);
        List<SidCode> GetSidCodes(int uniqueVehicleId, int midCode);
        /// <summary>
        /// isPid says which kind of code pidOrSidCode holds.
        /// </summary>
        List<FmiCode> GetFmiCodes(int uniqueVehicleId, int midCode, int pidOrSidCode, bool isPid);
    }
}
