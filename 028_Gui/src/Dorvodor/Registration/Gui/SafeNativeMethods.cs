/*
 * Declares user32's SetForegroundWindow, which brings the window with the given handle to the
 * foreground.
 */
namespace Dorvodor.Registration.Gui
{
    using System.Runtime.InteropServices;

    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        internal static extern bool SetForegroundWindow(System.IntPtr hWnd);
    }
}
