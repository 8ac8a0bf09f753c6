using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The tool's access level and the checks of resources against it.
    /// </summary>
    internal class AccessLevelService : IAccessLevelService
    {
        /// <summary>
        /// Basic until a registration grants more: nothing here raises it.
        /// </summary>
        public AccessLevel ToolAccessLevel { get; internal set; } = AccessLevel.Basic;

        public AccessLevel GetAccessLevel(IXvdsModule module) => ToolAccessLevel;

        public bool IsAccessible(int resourceAccessLevel) => resourceAccessLevel <= (int)ToolAccessLevel;

        public bool IsAccessible(AccessLevel resourceAccessLevel) => IsAccessible((int)resourceAccessLevel);
    }
}
