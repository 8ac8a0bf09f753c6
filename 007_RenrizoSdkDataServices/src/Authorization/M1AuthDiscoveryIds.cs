namespace Renrizo.Sdk.DataServices.Authorization
{
    /// <summary>
    /// Various auth ids used with the discovery client.
    /// </summary>
    public class M1AuthDiscoveryIds
    {
        /// <summary>
        /// Id for the device activate endpoint.
        /// </summary>
        public const string ActivateDevice = "vendor/vnd.m1.account.activate.v1";

        /// <summary>
        /// Id for the V2 device activate endpoint.
        /// </summary>
        public const string ActivateDeviceV2  = "vendor/vnd.m1.account.activate.v2";

        /// <summary>
        /// Id for the device authorize endpoint.
        /// </summary>
        public const string AuthorizeDevice = "vendor/vnd.m1.oauth2.authorize.v1";

        /// <summary>
        /// Id for the device token endpoint.
        /// </summary>
        public const string RequestToken = "vendor/vnd.m1.oauth2.token.v1";

        /// <summary>
        /// Id for the native register endpoint.
        /// </summary>
        public const string RegisterInstance = "vendor/vnd.m1.instance.register.v1";

        /// <summary>
        /// Id for the native activate endpoint.
        /// </summary>
        public const string ActivateInstance = "vendor/vnd.m1.instance.activate.v2";

        /// <summary>
        /// Id for the native authorize endpoint.
        /// </summary>
        public const string AuthorizeInstance = "vendor/vnd.m1.auth.native.authorize.v1";

        /// <summary>
        /// Id for the native token endpoint.
        /// </summary>
        public const string RequestNativeToken = "vendor/vnd.m1.auth.native.token.v1";

        /// <summary>
        /// Id for the refresh native token endpoint.
        /// </summary>
        public const string RequestNativeRefreshToken = "vendor/vnd.m1.auth.native.token.refresh.v1";

        /// <summary>
        /// The id to request account identity
        /// </summary>
        public const string ReadAccountIdentity = "vendor/vnd.m1.account.identity.read.v1";

        /// <summary>
        /// The id to request account subscription status
        /// </summary>
        public const string ReadAccountSubscription = "vendor/vnd.m1.account.subscription.status.read.v1";

        /// <summary>
        /// The id to request device subscription status
        /// </summary>
        public const string ReadDeviceSubscriptionStatus = "vendor/vnd.m1.device.nasub.information.read.v1";

    }
}
