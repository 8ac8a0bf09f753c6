namespace Dorvodor.Hds.Plugin.Base.Properties
{
    /// <summary>
    /// Fixed values of the replies a plugin sends to the host.
    /// </summary>
    public static class ConstValue
    {
        /// <summary>
        /// The selection of a reply that accepts the host's message, as PluginBase sends it.
        /// </summary>
        public const short OK_RESPONSE_CODE = 0;
    }
}
