/*
 * Relative discovery identifiers for the authorization service endpoints, each shaped as
 * vendor/vnd.m1.<area>.<action>.v<version> and passed as the discoveryUrl of client calls such as
 * BearerPost. Being const, their values are copied into calling assemblies at compile time, so an
 * edit needs those callers rebuilt.
 */
namespace MIMELOR.Authorization
{
    /// <summary>
    /// AuthorizationServer discovery urls.
    /// </summary>
    public class M1DiscoveryIds
    {
        /// <summary>
        /// Device and instance activation, OAuth2 authorization, token, owner and identity
        /// endpoints; ActivateInstance is the only version 2 identifier.
        /// </summary>
        public const string ActivateDevice = "vendor/vnd.m1.account.activate.v1";
        public const string AuthorizeDevice = "vendor/vnd.m1.oauth2.authorize.v1";
        public const string RequestToken = "vendor/vnd.m1.oauth2.token.v1";
        public const string ReadOwnerInfo = "vendor/vnd.m1.device.owner.information.read.v1";
        public const string ValidateToken = "vendor/vnd.m1.oauth2.validate.v1";
        public const string AuthenticateLink = "vendor/vnd.m1.device.link.authentication.v1";
        public const string AuthenticateLinkInstance = "vendor/vnd.m1.instance.link.authentication.v1";
        public const string RegisterInstance = "vendor/vnd.m1.instance.register.v1";
        public const string ActivateInstance = "vendor/vnd.m1.instance.activate.v2";
        public const string AuthorizeInstance = "vendor/vnd.m1.auth.native.authorize.v1";
        public const string ReadAccountIdentity = "vendor/vnd.m1.account.identity.read.v1";

        /// <summary>
        /// Instance association and native or inherited token endpoints.
        /// </summary>
        public const string InstanceAssociateCode = "vendor/vnd.m1.instance.associate.code.v1";
        public const string InstanceAssociate = "vendor/vnd.m1.instance.associate.v1";
        public const string RequestNativeToken = "vendor/vnd.m1.auth.native.token.v1";
        public const string UpgradeAuthToken = "vendor/vnd.m1.auth.inheritance.token.v1";

        /// <summary>
        /// Secure gateway ISS endpoints; the Initiate and Sign values use authorization in the path
        /// although their names say Authentication.
        /// </summary>
        public const string IssAuthentication = "vendor/vnd.m1.securegateway.iss.authentication.v1";
        public const string IssAuthenticationRefresh = "vendor/vnd.m1.securegateway.iss.authentication.refresh.v1";
        public const string IssAuthenticationLogout = "vendor/vnd.m1.securegateway.iss.authentication.logout.v1";
        public const string IssAuthenticationInitiate = "vendor/vnd.m1.securegateway.iss.authorization.initiate.v1";
        public const string IssAuthenticationSign = "vendor/vnd.m1.securegateway.iss.authorization.sign.v1";
    }

}
