using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dorvodor.UpdateService
{
    /// <summary>
    /// Starts a program from the service (LocalSystem, session 0) in the active console user's session, with that
    /// user's token and the interactive desktop, so that it shows without a UAC prompt.
    /// </summary>
    internal static class ApplicationLoader
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        private const int CREATE_NEW_CONSOLE = 0x10;

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CreateProcessAsUser(IntPtr token, string applicationName, string commandLine, IntPtr processAttributes, IntPtr threadAttributes,
            bool inheritHandles, int creationFlags, IntPtr environment, string currentDirectory, ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        public static bool StartProcessAndBypassUAC(string applicationName, out PROCESS_INFORMATION procInfo)
        {
            procInfo = new PROCESS_INFORMATION();

            if (WTSQueryUserToken(WTSGetActiveConsoleSessionId(), out IntPtr token) == false)
            {
                Log.WriteLine("No user token for the console session: error {0}", Marshal.GetLastWin32Error());
                return false;
            }

            var startupInfo = new STARTUPINFO { lpDesktop = @"winsta0\default" };
            startupInfo.cb = Marshal.SizeOf(startupInfo);

            bool started = CreateProcessAsUser(token, null, "\"" + applicationName + "\"", IntPtr.Zero, IntPtr.Zero, false, CREATE_NEW_CONSOLE,
                IntPtr.Zero, Path.GetDirectoryName(applicationName), ref startupInfo, out procInfo);

            if (started)
            {
                CloseHandle(procInfo.hThread);
                CloseHandle(procInfo.hProcess);
            }
            else
            {
                Log.WriteLine("CreateProcessAsUser failed: error {0}", Marshal.GetLastWin32Error());
            }

            CloseHandle(token);
            return started;
        }
    }
}
