/*
 * Carries the details of one parameter reported as undefined. These cover the application and
 * product identifiers, the VIN, the module and its version, and the fault code with its
 * description, SPN and FMI. They also cover the fallback module and its version, the VCI name and
 * version, and the vehicle protocol.
 */
namespace Dorvodor.Hds.Shell.Models
{
    public class UndefinedParameter
    {
        private const string test = "00000000-0000-0000-0000-000000000000";

        public string AuthCode { get; set; }
        public int AppId { get; set; }
        public string AppVersion { get; set; }
        public int ProductId { get; set; }
        public string VIN { get; set; }
        public int ModuleId { get; set; }
        public string ModuleVersion { get; set; }
        public string FaultCode { get; set; }
        public string FaultDesc { get; set; }
        public string Variant { get; set; }
        public string AddedInfo { get; set; }
        /// <summary>
        /// A plain stored flag that this class never changes after a caller sets it.
        /// </summary>
        public bool IsSent { get; set; }
        public string Fallback { get; set; }
        public string FallbackModule { get; set; }
        public int FallbackId { get; set; }
        public string FallbackVersion { get; set; }
        public string VciName { get; set; }
        public string VciVersion { get; set; }

        /// <summary>
        /// The fault's identifier, vehicle protocol, module and SPN/FMI the parameter was seen with.
        /// </summary>
        public string Id { get; set; }
        public string VehicleProtocol { get; set; }
        public string ModuleName { get; set; }
        public string FaultCodeSpn { get; set; }
        public string FaultCodeFmi { get; set; }
    }
}
