/*
 * Holds one fault record as settable properties, such as FaultCode, Fmi, Spn, Sa and the reporting
 * Protocol, with no logic or validation of its own.
 */
namespace Dorvodor.Hds.Common.Entities
{
    public class RepairConnectFault
    {
        public string FaultCode { get; set; }

        public int Fmi { get; set; }

        public bool IsPid { get; set; }

        public int Mid { get; set; }

        public string Oem { get; set; }

        public int PidOrSid { get; set; }

        /// <summary>
        /// Until assigned this stays 0, which matches none of the RepairConnectProtocol members,
        /// since they start at 1.
        /// </summary>
        public RepairConnectProtocol Protocol { get; set; }

        public int Sa { get; set; }

        public int Spn { get; set; }

        public string SystemId { get; set; }

        public string TroubleCode { get; set; }
    }

}
