using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common.Services
{
    /// <summary>
    /// Exposes methods for permission management within the HDS application.
    /// </summary>
    public interface IAccessLevelService
    {
        /// <summary>
        /// Gets the Access Level for the HDS tool.
        /// </summary>
        AccessLevel ToolAccessLevel { get; }

        /// <summary>
        /// Gets the Access Level for a given module.
        /// </summary>
        /// <param name="module">The module associated with this service</param>
        /// <returns>The Access Level for this module</returns>
        AccessLevel GetAccessLevel(IXvdsModule module);

        /// <summary>
        /// Gets a value to determine if a resource is accessible
        /// to a class based on the Access Level of the resource
        /// relative to the Access Level of the service class.
        /// <para>
        /// Use this method if you would like to check Access Level
        /// permissions without passing an object.
        /// </para>
        /// </summary>
        /// <param name="resourceAccessLevel">Access Level of the resource.</param>
        /// <returns>true if the access level of the resource is 
        /// permissible to the current service class based on the 
        /// defined access level of both.</returns>
        bool IsAccessible(int resourceAccessLevel);

        /// <summary>
        /// Gets a value to determine if a resource is accessible
        /// to a class based on the Access Level of the resource
        /// relative to the Access Level of the service class.
        /// <para>
        /// Use this method if you would like to check Access Level
        /// permissions without passing an object.
        /// </para>
        /// </summary>
        /// <param name="resourceAccessLevel">Access Level of the resource.</param>
        /// <returns>true if the access level of the resource is 
        /// permissible to the current service class based on the 
        /// defined access level of both.</returns>
        bool IsAccessible(AccessLevel resourceAccessLevel);
    }
}
