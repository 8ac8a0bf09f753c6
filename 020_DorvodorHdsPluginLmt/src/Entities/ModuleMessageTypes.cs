/*
 * Selection values for IXvdsModule.SendMessageResponse.
 */
namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public static class ModuleMessageTypes
    {
        public const short ExecuteCommand = 0;
    }
}
