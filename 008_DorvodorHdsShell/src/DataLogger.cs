namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// Writes what became of a troubleshot module to the shell's log.
    /// </summary>
    public static class DataLogger
    {
        public enum DataElement
        {
            ModuleSkipped,
            ModuleFailed,
            ModuleExited
        }

        public static void Log(DataElement element)
        {
            ServiceLocator.GetService<Services.ILogService>()?.WriteLine("Module: {0}", element);
        }
    }

    public static class GlobalConstants
    {
        public const string SPACE = " ";
        public const string EMPTY_STRING = "";
    }

    /// <summary>
    /// A typed key of a user setting (Properties.Settings).
    /// </summary>
    public class SettingKey<T>
    {
        public SettingKey(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class Definitions
    {
        public static readonly SettingKey<bool> KEY_VehicleSettingsAlwaysShowSkipButton = new SettingKey<bool>("AlwaysShowSkipButton");
    }
}

namespace Dorvodor.Hds.Shell.Entities
{
    public static partial class Constants
    {
        public static readonly SettingKey<string> KeyVehicleSettingsRequireVehInfoUponConnect = new SettingKey<string>("RequireVehInfoUponConnect");
        public static readonly SettingKey<bool> JKEY_HardReset = new SettingKey<bool>("HardReset");
    }
}
