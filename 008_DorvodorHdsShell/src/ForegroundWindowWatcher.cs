/*
 * Raises ForegroundWindowChanged with the new window handle whenever the system reports a
 * foreground change, through a WinEvent hook over all processes and threads. Start installs the
 * hook and Stop removes it, and each returns at once when monitoring is already in that state.
 */
using System;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Services;

class ForegroundWindowWatcher : IWindowWatcher, IDisposable {
    readonly ILogService _log;
    /// <summary>
    /// The callback delegate is kept in a field for the watcher's lifetime, so the garbage
    /// collector cannot reclaim it while native code still holds it as the hook procedure.
    /// </summary>
    readonly NativeMethods.WinEventProc _winEventProc;

    IntPtr _hook;

    EventHandler<IntPtr> _foregroundWindowChangedHandler;

    public event EventHandler<IntPtr> ForegroundWindowChanged {
        add { _foregroundWindowChangedHandler += value; }
        remove { _foregroundWindowChangedHandler -= value; }
    }

    public bool IsMonitoring { get; private set; }

    public ForegroundWindowWatcher(ILogService log) {
        _log = log;
        _winEventProc = (hook, eventType, hwnd, idObject, idChild, thread, time) => _foregroundWindowChangedHandler?.Invoke(this, hwnd);
    }

    /// <summary>
    /// Hooks the foreground-window event for all processes; the hook calls back on this thread's message loop.
    /// </summary>
    public void Start() {
        if (IsMonitoring) return;
        _hook = NativeMethods.SetWinEventHook(NativeMethods.EVENT_SYSTEM_FOREGROUND, NativeMethods.EVENT_SYSTEM_FOREGROUND, IntPtr.Zero, _winEventProc, 0, 0, NativeMethods.WINEVENT_OUTOFCONTEXT);
        // A zero handle means the hook was not installed: IsMonitoring stays false, a line is
        // logged, and a later Start tries again.
        IsMonitoring = _hook != IntPtr.Zero;
        if (!IsMonitoring) _log.WriteLine("Unable to watch the foreground window");
    }

    public void Stop() {
        if (!IsMonitoring) return;
        NativeMethods.UnhookWinEvent(_hook);
        _hook = IntPtr.Zero;
        IsMonitoring = false;
    }

    public void Dispose() {
        Stop();
    }

    static class HookFlags {
        static bool _initialized;
    }
}
