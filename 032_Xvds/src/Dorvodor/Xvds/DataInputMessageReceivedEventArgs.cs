namespace Dorvodor.Xvds
{
	using System;

	/// <summary>
	/// Provides data for the <see cref="DataInputMessageReceivedCallback"/> event.
	/// </summary>
	public class DataInputMessageReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// The only writable state here. It starts false, and a handler sets it to report that it
		/// took care of the prompt.
		/// </summary>
		private Boolean handled;
		private IXvdsModule module;
		private Int16 type;
		private String minValue;
		private String maxValue;
		private String title;
		private String message;
		private Int32 reason;
		private String data;

		/// <summary>
		/// Initializes an instance of DataInputMessageReceivedEventArgs class.
		/// </summary>
		/// <param name="module">A reference to <see cref="IXvdsModule"/>.</param>
		/// <param name="title">Title from the event.</param>
		/// <param name="msg">Message data from the event.</param>
		/// <param name="type">Type from the event.</param>
		/// <param name="max">MaxValue from event.</param>
		/// <param name="min">MinValue from event.</param>
		/// <param name="data">Messages from the event.</param>
		/// <param name="reason">Reason for the event.</param>
		public DataInputMessageReceivedEventArgs(IXvdsModule module, String title, String msg, Int16 type, String max, String min, String data, Int32 reason)
		{
			// Save module
			this.module = module;
			this.reason = reason;
			this.title = title;
			// The min and max arrive in the order max, min. They are stored as strings, unparsed,
			// so their format is whatever the event supplied.
			this.minValue = min;
			this.maxValue = max;
			this.message = msg;
			// Kept as a raw string; no validation or range check against min or max is done here.
			this.data = data;
			this.type = type;
		}

		/// <summary>
		/// Gets the data.
		/// </summary>
		public String Data
		{
			get
			{
				return data;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="DataInputMessageReceivedEventArgs"/> is handled.
		/// </summary>
		public Boolean Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}

		/// <summary>
		/// Gets the maximum value.
		/// </summary>
		public String MaximumValue
		{
			get
			{
				return maxValue;
			}
		}

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		public String MinimumValue
		{
			get
			{
				return minValue;
			}
		}

		/// <summary>
		/// Gets the module.
		/// </summary>
		public IXvdsModule Module
		{
			get
			{
				return module;
			}
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		public String Message
		{
			get
			{
				return message;
			}
		}

		/// <summary>
		/// Gets the reason.
		/// </summary>
		public Int32 Reason
		{
			get
			{
				return reason;
			}
		}

		/// <summary>
		/// Gets the title.
		/// </summary>
		public String Title
		{
			get
			{
				return title;
			}
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		public Int16 Type
		{
			get
			{
				return type;
			}
		}
	}
}
