using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Dorvodor.UpdateService
{
    /// <summary>
    /// Loads a user's registry hive file (NTUSER.DAT) under HKEY_USERS\name while the object lives.
    /// </summary>
    internal sealed class UserRegistryHive : IDisposable
    {
        private static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((int)0x80000003));

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegLoadKey(IntPtr key, string subKey, string file);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegUnLoadKey(IntPtr key, string subKey);

        private readonly string name;

        public UserRegistryHive(string name, string path)
        {
            int result = RegLoadKey(HKEY_USERS, name, path);

            if (result != 0)
            {
                throw new Win32Exception(result);
            }

            this.name = name;
        }

        /// <summary>The loaded hive's key path, for Registry.GetValue.</summary>
        public string SubKey => @"HKEY_USERS\" + this.name;

        public void Dispose()
        {
            RegUnLoadKey(HKEY_USERS, this.name);
        }
    }
}
