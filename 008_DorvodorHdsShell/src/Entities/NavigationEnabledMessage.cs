namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// A message to indicate whether to enable the navigation controls.
    /// </summary>
    public class NavigationEnabledMessage
    {
        /// <summary>
        /// The message has a single flag. True enables the navigation controls and false disables
        /// them.
        /// </summary>
        private bool enabled;

        /// <summary>
        /// Gets or sets whether navigation controls are enabled.
        /// </summary>
        public bool Enabled { get { return this.enabled; } set { this.enabled = value; } }
    }
}
