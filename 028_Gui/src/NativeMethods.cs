/*
 * Imports user32's SetForegroundWindow, which brings the window with the given handle forward.
 */
using System.Runtime.InteropServices;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal static class NativeMethods
{
    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    internal static extern bool SetForegroundWindow(nint hWnd);
}
