/*
 * Describes one fault code reported by a module. It holds the code's identity (FaultId, GroupId,
 * Key and the group, fault and component indexes) and its details as FaultCodeAttribute values
 * such as SPN, FMI, FTB, status and occurrences. It also names the module, table and vehicle
 * protocol the code belongs to. The bool methods clear the code or load its associated datapoints
 * and information, and GetCodeTips returns text.
 */
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    public interface IXvdsFaultCode
    {
        IList<IXvdsDatapoint> AssociatedDatapoints { get; }
        bool CanDisplayExtendedInfo { get; }
        bool CanSelfClear { get; }
        short ComponentIndex { get; }
        string Description { get; }
        string AlternateDescription { get; }
        /// <summary>
        /// FaultData is a managed byte array, whereas IXvdsCallbacks.OnFaultCodeCallback receives
        /// fault data as an IntPtr with a length.
        /// </summary>
        byte[] FaultData { get; }
        short FaultGroupIndex { get; }
        /// <summary>
        /// FaultId, GroupId and Key have the same types as the faultId, groupId and key arguments
        /// of OnFaultCodeCallback.
        /// </summary>
        long FaultId { get; }
        short FaultIndex { get; }
        FaultCodeAttribute FirstOccurrence { get; }
        FaultCodeAttribute FlashCode { get; }
        FaultCodeAttribute Fmi { get; }
        FaultCodeAttribute FmiDescription { get; }
        FaultCodeAttribute Ftb { get; }
        FaultCodeAttribute FtbDescription { get; }
        FaultCodeAttribute Group { get; }
        int GroupId { get; }
        FaultCodeAttribute Id { get; }
        FaultCodeAttribute IdType { get; }
        bool IsActive { get; }
        bool IsDefined { get; }
        bool IsEvent { get; }
        bool IsPid { get; }
        int Key { get; }
        FaultCodeAttribute LastOccurrence { get; }
        IXvdsModule Module { get; }
        FaultCodeAttribute Occurrences { get; }
        int ReadAccessLevel { get; }
        string ReferenceUrl { get; }
        FaultCodeAttribute ReportingEcuProtocol { get; }
        FaultCodeAttribute ReportingEcuSourceAddress { get; }
        FaultCodeAttribute SecurityLevel { get; }
        bool ShowAssociatedParameter { get; }
        FaultCodeAttribute Spn { get; }
        FaultCodeAttribute Status { get; }
        short VehicleIndex { get; }
        int WriteAccessLevel { get; }

        bool Clear();
        bool GetAssociatedDatapoints();
        bool GetBasicInformation();
        bool GetIndexInformation();
        string GetCodeTips();
        bool UpdateAttributes();
        bool UpdateAttributesUndefined();

        /// <summary>The module's short name with the code's SPN and FMI.</summary>
        string Name { get; }
        /// <summary>The fault group (fault code table) the code belongs to.</summary>
        IXvdsDataSource Table { get; }
        /// <summary>A code without a definition in the module's tables.</summary>
        bool IsBaseFault { get; }
        /// <summary>Whether the module clears this code on its own (individual clearing of active or inactive codes).</summary>
        bool CanClear { get; }
        /// <summary>
        /// These three are the only settable members; SourceAddress is nullable, so null is a valid
        /// value for a code without a source address.
        /// </summary>
        IXvdsVehicleProtocol VehicleProtocol { get; set; }
        int? SourceAddress { get; set; }
        string SourceName { get; set; }
    }
}
