namespace Dorvodor.Xvds
{
	using System;

	/// <summary>
	/// Provides data for the connection status received event.
	/// </summary>
	/// <seealso cref="System.EventArgs" />
	public class ConnectionStatusReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Stored as given; a null module is not rejected.
		/// </summary>
		private IXvdsModule module;
		private ConnectionStatus connectionStatus;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionStatusReceivedEventArgs"/> class.
		/// </summary>
		/// <param name="module">The module from where the event is received.</param>
		/// <param name="status">The connection status.</param>
		public ConnectionStatusReceivedEventArgs(IXvdsModule module, ConnectionStatus status)
		{
			// Holds the values exactly as received; no property has a setter, so they never change
			// after construction.
			this.module = module;
			this.connectionStatus = status;
		}

		/// <summary>
		/// Gets the connection status.
		/// </summary>
		/// <value>
		/// The connection status.
		/// </value>
		public ConnectionStatus ConnectionStatus
		{
			get
			{
				return connectionStatus;
			}
		}

		/// <summary>
		/// Gets the module.
		/// </summary>
		/// <value>
		/// The module.
		/// </value>
		public IXvdsModule Module
		{
			get
			{
				return module;
			}
		}
	}
}
