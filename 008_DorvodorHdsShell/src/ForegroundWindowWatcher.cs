using System;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Services;

/// <summary>
/// Raises ForegroundWindowChanged with the window handle. The delegate is held in a field, so it
/// stays referenced for as long as the watcher exists.
/// </summary>
class ForegroundWindowWatcher : IWindowWatcher, IDisposable {
    readonly ILogService _log;
    readonly NativeMethods.WinEventProc _winEventProc;

    IntPtr _hook;

    EventHandler<IntPtr> _foregroundWindowChangedHandler;

    /// <summary>
    /// Explicit accessors store subscribers in the backing delegate field, which is the one to
    /// invoke.
    /// </summary>
    public event EventHandler<IntPtr> ForegroundWindowChanged {
        add { _foregroundWindowChangedHandler += value; }
        remove { _foregroundWindowChangedHandler -= value; }
    }

    public bool IsMonitoring { get; }

    static class HookFlags {
        static bool _initialized;
    }
}
