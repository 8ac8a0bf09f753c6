namespace Technician.User.Notifier
{
    /// <summary>
    /// The help topics of the shell's windows, named by the windows that pass them to their base window.
    /// </summary>
    public static class GenericWindow
    {
        public enum HelpEVIT
        {
            PREEmissionsLocator,
            EmissionsSVG
        }
    }
}
