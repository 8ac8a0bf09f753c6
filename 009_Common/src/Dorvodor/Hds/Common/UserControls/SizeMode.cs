namespace Dorvodor.Hds.Common.UserControls
{
    /// <summary>
    /// Defines how a control may change its size.
    /// </summary>
    public enum SizeMode
    {
        /// <summary>
        /// Default sizing.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The size may only grow.
        /// </summary>
        GrowOnly = 1
    }
}
