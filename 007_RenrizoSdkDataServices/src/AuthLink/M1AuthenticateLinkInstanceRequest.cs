/*
 * Property bag for authenticating a link instance; it has no JsonProperty attributes, so every
 * value, including the PIN and IP address, serializes under its PascalCase property name.
 */
namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1AuthenticateLinkInstanceRequest
    {
        #region Properties
        public string IpAddressIpv4 { get; set; }
        public string InstanceNumber { get; set; }
        public string ApplicationAccessId { get; set; }
        public string OemId { get; set; }
        public string OwnerAdminSynchId { get; set; }
        public string OwnerAdminSynchTypeId { get; set; }
        public string OwnerPin { get; set; }
        public string Vin { get; set; }
        public string EicSession { get; set; }
        #endregion // Properties
    } // class M1AuthenticateLinkInstanceRequest
}
