/*
 * Exposes fixed key strings as static read-only properties, so callers share one spelling for each
 * key. Several property names differ from the text they return. For example, ComputerIdRegistry
 * returns "SoftwareTier", PatchLink returns "UpgradeLink" and InstallationPath returns
 * "InstallPath". Any stored data must therefore match the returned text, not the property name.
 */
using Dorvodor.Registration.Api.Model.Serializable;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace Dorvodor.Registration.Api.Model
{
    public static class MiscDataKey
    {

        public static string CommandLine { get { return "CommandLine"; } }
        public static string DownloadPath { get { return "DownloadPath"; } }
        public static string LaunchPaths { get { return "LaunchPaths"; } }
        public static string MarketingPage { get { return "MarketingPage"; } }
        public static string Message { get { return "Message"; } }
        /// <summary>
        /// Changing a returned string changes the key every caller uses, so data saved under the
        /// old text will no longer be found.
        /// </summary>
        public static string ComputerIdRegistry { get { return "SoftwareTier"; } }
        public static string InstallationPath { get { return "InstallPath"; } }
        public static string InstallShieldLink { get { return "ISI_Link"; } }
        public static string InstallShieldPath { get { return "ISI_Path"; } }
        public static string InstallShieldUninstallLink { get { return "ISI_UnLink"; } }
        public static string InstallShieldUninstallPath { get { return "ISI_UnPath"; } }
        public static string PatchLink { get { return "UpgradeLink"; } }
        public static string PatchVersion { get { return "UpgradeVersion"; } }
        public static string RegistryKey { get { return "RegKey"; } }
        public static string RegistryName { get { return "RegName"; } }
        public static string InstallGuid { get { return "InstallGuid"; } }


    }
}
