using Dorvodor.Hds.Common.Entities;

namespace Dorvodor.Hds.Plugin.Base.Entities
{
    /// <summary>
    /// The first field of the host messages that PluginBase answers itself.
    /// </summary>
    public enum PluginCommand
    {
        StartTest = TestCommand.StartTest,
        ShowCautionDialog = TestCommand.ShowCautionDialog,

        /// <summary>
        /// Follows the plugin load and unload commands.
        /// </summary>
        GetPluginVersion = TestCommand.UnloadPlugin + 1
    }
}
