namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Defines a set of Access level values.
    /// </summary>
    public enum AccessLevel
    {
        /// <summary>
        /// Basic. Enabled for standard HDS-N tool and HDS-E4 tools. Allows access to services such as Fault Codes, Data Monitors and Drive Alerts.
        /// </summary>
        Basic = 1000,

        /// <summary>
        /// Lite. HDS-E4 only. Allows access to services such as Calibrations, Calculated Tests and Logged Data features.
        /// </summary>
        Lite = 2000,

        /// <summary>
        /// Pro. HDS-E4 only. Allows access to services such as Run Procedure, Caliis and Drive Alerts Administration.
        /// </summary>
        Pro = 3000,

        /// <summary>
        /// Engineering.
        /// </summary>
        Engineering = 10000,

        /// <summary>
        /// Restricted. Prohibits any access to an application or plugin.
        /// </summary>
        Restricted = ushort.MaxValue
    }
}

namespace Dorvodor.Hds.Common.Entities
{
    public static class AccessLevelExtensions
    {
        /// <summary>
        /// Whether the level is the maker's own engineering level.
        /// </summary>
        public static bool IsInternalUser(this AccessLevel accessLevel) => accessLevel == AccessLevel.Engineering;
    }
}
