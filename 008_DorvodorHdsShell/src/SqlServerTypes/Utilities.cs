/*
 * Declares a private Win32 import of kernel32's LoadLibrary, which loads a native library by name.
 */
using System;
using System.Runtime.InteropServices;

namespace SqlServerTypes
{
    public class Utilities
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string libraryName);
    }
}
