using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// Writes a diagnostic line to the shell's log (written from its callers).
    /// </summary>
    public static class DiagnosticLogger
    {
        public static void Log(string format, params object[] args)
        {
            ServiceLocator.GetService<ILogService>().WriteLine(format, args);
        }
    }
}
