using System.Text;

namespace Dorvodor.Xvds
{
    public partial class AutoId
    {
        /// <summary>
        /// Unregisters the scan registration, if any; the count goes back to zero only when the
        /// engine agrees.
        /// </summary>
        private void TryUnregister()
        {
            if (registerCount > 0 && xvdsApi.WI_UnregisterModule(registerCount) == 0)
            {
                registerCount = 0;
            }
        }
    }

    /// <summary>
    /// Reads the engine's long and short ECU names into the caller's buffer.
    /// </summary>
    internal static class StringArrayHealper
    {
        internal static short SafeLongEcuNameStringBuilderCommonInvoke(IDeviceApi api, short protocol, int ecuId, bool shortName, StringBuilder name, long length)
        {
            return api.WI_AutoIDGetEcuName(protocol, ecuId, shortName, name, length);
        }

        internal static short SafeShortEcuNameStringBuilderCommonInvoke(IDeviceApi api, short protocol, int ecuId, bool shortName, StringBuilder name, long length)
        {
            return api.WI_AutoIDGetEcuName(protocol, ecuId, shortName, name, length);
        }
    }
}
