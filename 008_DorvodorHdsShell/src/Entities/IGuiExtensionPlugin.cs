using Dorvodor.Hds.Shell.Commands.Datapoints;
using Dorvodor.Xvds;
using System;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// Provides a standard interface that can be exported by a GUI extension.
    /// </summary>
    public interface IGuiExtensionPlugin : IDisposable
    {
        /// <summary>
        /// The event to be fired when a view should be displayed.
        /// </summary>
        event EventHandler<DisplayPluginViewEventArgs> DisplayPluginView;

        /// <summary>
        /// Gets or sets the reference to the module from the host.
        /// </summary>
        IXvdsModule Module { get; set; }

        /// <summary>
        /// Sends the specified message to the extension.  Used mainly for auto updates.
        /// </summary>
        /// <param name="message">The message to be sent.</param>
        void ParseMessage(string message);
    }
}
