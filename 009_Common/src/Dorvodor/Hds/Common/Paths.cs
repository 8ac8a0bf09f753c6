using System;
using System.IO;

namespace Dorvodor.Hds.Common
{
    /// <summary>
    /// Folders shared by all users of the program.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// The program's folder under the machine-wide application data folder.
        /// </summary>
        public static string CommonApplicationData { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorvodor", "HDS");
    }
}
