namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// The shell's applications: connected to a vehicle, or playing a recording back.
    /// </summary>
    public enum AppState
    {
        Connect,
        Playback
    }

    /// <summary>
    /// Tells that the given application became the current one.
    /// </summary>
    public class ApplicationChangedNotification
    {
        public ApplicationChangedNotification(AppState application)
        {
            Application = application;
        }

        public AppState Application { get; }
    }
}
