using System;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Common
{
    /// <summary>
    /// Plugin contract for GUI extensions. Disposable, so the host must dispose it when unloading
    /// the plugin.
    /// </summary>
    public interface IGuiExtensionPlugin : IDisposable
    {
        /// <summary>
        /// Gets or sets the xVDS module implemented by this service class.
        /// </summary>
        IXvdsModule Module { get; set; }

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="message">The message.</param>
        void ParseMessage(string message);

        /// <summary>
        /// Allows the plugin to request that HDS display
        /// a specific view, even when some other view is
        /// currently open.  This is useful for com jobs 
        /// where a plugin may want to display an error
        /// message to the user, but the user is currently
        /// on some other screen like Run Procedure.
        /// </summary>
        event EventHandler<DisplayPluginViewEventArgs> DisplayPluginView;
    }
}
