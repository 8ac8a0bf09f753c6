/*
 * Contract for a disposable watcher that is started and stopped explicitly and raises an event
 * carrying a window handle when the foreground window changes.
 */
using System;

internal interface IWindowWatcher : IDisposable
{
    event EventHandler<IntPtr> ForegroundWindowChanged;

    bool IsMonitoring { get; }

    void Start();

    void Stop();
}
