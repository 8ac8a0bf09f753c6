namespace Dorvodor.Hds.Plugin.Belviria.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Dorvodor.Hds.Plugin.Belviria.Properties.Resources", typeof(Resources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string DefDoserTestProgress => ResourceManager.GetString("DefDoserTestProgress", Culture);
        public static string TestInProgressAndPressStop => ResourceManager.GetString("TestInProgressAndPressStop", Culture);
        public static string Tick => ResourceManager.GetString("Tick", Culture);
        public static string Unknown => ResourceManager.GetString("Unknown", Culture);
    }
}
