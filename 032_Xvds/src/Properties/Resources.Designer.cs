using System.Resources;

namespace Dorvodor.Xvds.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Dorvodor.Xvds.Properties.Resources", typeof(Resources).Assembly);

        internal static string Xvds_Language => resourceManager.GetString("Xvds_Language");
        internal static string ExceptionMessage_Error_StartingXVDS => resourceManager.GetString("ExceptionMessage_Error_StartingXVDS");
        internal static string ExceptionMessage_Error_FailedToOpenAutoIdItemBypassLogFile => resourceManager.GetString("ExceptionMessage_Error_FailedToOpenAutoIdItemBypassLogFile");
        internal static string ExceptionMessage_Error_FailedToSaveAutoIdItemBypassLogFile => resourceManager.GetString("ExceptionMessage_Error_FailedToSaveAutoIdItemBypassLogFile");
    }
}

namespace Dorvodor.Xvds
{
    internal static class Messages
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Dorvodor.Xvds.Messages", typeof(Messages).Assembly);

        internal static string XvdsModule_UnitTypeOutOfRange => resourceManager.GetString("XvdsModule_UnitTypeOutOfRange");
        internal static string XvdsModule_InvalidCategoryType => resourceManager.GetString("XvdsModule_InvalidCategoryType");
        internal static string XvdsModule_ListInvalid => resourceManager.GetString("XvdsModule_ListInvalid");
        internal static string XvdsModule_DatapointListInvalid => resourceManager.GetString("XvdsModule_DatapointListInvalid");
        internal static string XvdsModule_DatapointModuleMismatch => resourceManager.GetString("XvdsModule_DatapointModuleMismatch");
    }
}
