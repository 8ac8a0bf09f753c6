namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Values of the M1 (Renrizo) sign-in shown on the settings pages.
    /// </summary>
    public static class RenrizoHelper
    {
        /// <summary>
        /// The M1 instance number this installation is registered under; empty until it is provisioned.
        /// </summary>
        public static string GetSecureGatewayInstanceNumber() => ServiceLocator.GetService<IM1SettingsService>().InstanceNumber ?? string.Empty;
    }

    public static class RenrizoHelperSettings
    {
        public static string ProfileManagerHeadingName => Strings.RenrizoProfileManager;
    }
}
