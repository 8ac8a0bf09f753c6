/*
 * Gathers fixed string identifiers for sign-in, token checks, device and instance linking, and
 * secure-gateway operations as constants, each ending in a version suffix, so callers share one
 * spelling instead of repeating literals.
 */
namespace Renrizo.Sdk.DataServices.AuthLink
{
    /// <summary>
    /// Being const, each value is copied into every assembly that uses it, so a changed value
    /// reaches callers only once they are rebuilt.
    /// </summary>
    public class M1AuthLinkDiscoveryIds
    {
        public const string ReadOwnerInfo = "vendor/vnd.m1.device.owner.information.read.v1";
        public const string ValidateToken = "vendor/vnd.m1.oauth2.validate.v1";
        public const string AuthenticateLink = "vendor/vnd.m1.device.link.authentication.v1";
        /// <summary>
        /// The v2 identifier sits beside v1 rather than replacing it, so both stay selectable.
        /// </summary>
        public const string AuthenticateLinkV2 = "vendor/vnd.m1.device.link.authentication.v2";
        public const string AuthenticateLinkInstance = "vendor/vnd.m1.instance.link.authentication.v1";
        public const string UpgradeAuthToken = "vendor/vnd.m1.auth.inheritance.token.v1";
        public const string InstanceAssociateCode = "vendor/vnd.m1.instance.associate.code.v1";
        public const string InstanceAssociate = "vendor/vnd.m1.instance.associate.v1";
        public const string IssAuthentication = "vendor/vnd.m1.securegateway.iss.authentication.v1";
        public const string IssAuthenticationRefresh = "vendor/vnd.m1.securegateway.iss.authentication.refresh.v1";
        public const string IssAuthenticationLogout = "vendor/vnd.m1.securegateway.iss.authentication.logout.v1";
        public const string IssAuthenticationInitiate = "vendor/vnd.m1.securegateway.iss.authorization.initiate.v1";
        public const string IssAuthenticationSign = "vendor/vnd.m1.securegateway.iss.authorization.sign.v1";
        public const string PortalTarget = "vendor/vnd.m1.securegateway.portal.target.v1";
    }
}
