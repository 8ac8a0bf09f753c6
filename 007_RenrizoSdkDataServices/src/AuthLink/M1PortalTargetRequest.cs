/*
 * Carries the values for a portal target request; with no JsonProperty attributes, its properties
 * serialize under their own PascalCase names, unlike the snake_case keys of IssLinkRequest.
 */
namespace Renrizo.Sdk.DataServices.AuthLink
{
    public class M1PortalTargetRequest
    {
        public string TargetName { get; set; }
        public string OemId { get; set; }
        public string SecureGatewayId { get; set; }
        public string SerialNumber { get; set; }
        public string BundleAccessId { get; set; }
        public string Vin { get; set; }
        public string CountryCode { get; set; }
        public string EicSessionId { get; set; }
        public string LinkData { get; set; }
    }
}
