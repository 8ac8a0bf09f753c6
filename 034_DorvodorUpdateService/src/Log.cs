using System;
using System.Diagnostics;

namespace Dorvodor.UpdateService
{
	/// <summary>
	/// Provides a means to log and emit information.
	/// </summary>
	/// <remarks>
	/// Trace listeners are added by the App.config.
	/// </remarks>
	internal static class Log
	{
		/// <summary>
		/// The trace source that receives all log messages.
		/// </summary>
		private static TraceSource traceSource;

		/// <summary>
		/// Static constructor. Creates the trace source.
		/// </summary>
		static Log()
		{
			traceSource = new TraceSource("DraveVia");
		}

		#region Error

		/// <summary>
		/// Writes an error message.
		/// </summary>
		/// <param name="message">The error message.</param>
		public static void WriteError(string message)
		{
			WriteErrorInternal(message, null);
		}

		/// <summary>
		/// Formats and writes an error message.
		/// </summary>
		/// <param name="format">The error message with format items.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public static void WriteError(string format, params object[] args)
		{
			WriteErrorInternal(string.Format(format, args), null);
		}

		/// <summary>
		/// Writes an error message specified as an Exception object.
		/// </summary>
		/// <param name="ex">The Exception object.</param>
		public static void WriteError(Exception ex)
		{
			WriteErrorInternal(null, ex);
		}

		/// <summary>
		/// Writes an error message specified as a string and as an Exception object.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="ex">The Exception object.</param>
		public static void WriteError(string message, Exception ex)
		{
			WriteErrorInternal(message, ex);
		}

		/// <summary>
		/// Writes an error message specified as a string and as an Exception object to the trace listeners.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="ex">The exception.</param>
		private static void WriteErrorInternal(string message, Exception ex)
		{
			string errorMessage = null;

			if (!string.IsNullOrEmpty(message))
			{
				errorMessage = message;

				if (ex != null)
				{
					errorMessage = string.Format("{0}{1}{2}{3}", message, Environment.NewLine, Environment.NewLine, ex);
				}
			}
			else if (ex != null)
			{
				errorMessage = ex.ToString();
			}

			WriteEvent(errorMessage, EventLogEntryType.Error);
		}

		#endregion

		#region Information

		/// <summary>
		/// Writes the string representation of an object as an informational message to the trace listeners.
		/// </summary>
		/// <param name="value">The object to write.</param>
		public static void WriteLine(object value)
		{
			WriteInformationInternal(value.ToString());
		}

		/// <summary>
		/// Writes an informational message to the trace listeners.
		/// </summary>
		/// <param name="message">The message to write.</param>
		public static void WriteLine(string message)
		{
			WriteInformationInternal(message);
		}

		/// <summary>
		/// Writes a formatted message using the format string and the specified arguments to the trace listeners.
		/// </summary>
		/// <param name="format">The message format.</param>
		/// <param name="args">Arguments for the message format.</param>
		public static void WriteLine(string format, params object[] args)
		{
			WriteInformationInternal(string.Format(format, args));
		}

		/// <summary>
		/// Writes an informational message to the trace listeners.
		/// </summary>
		/// <param name="message">The message.</param>
		private static void WriteInformationInternal(string message)
		{
			WriteEvent(message, EventLogEntryType.Information);
		}

		#endregion

		/// <summary>
		/// Writes the diagnostic message and event log entry type and event identifier to registered trace listeners.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="entryType">Type of the event log entry.</param>
		private static void WriteEvent(string message, EventLogEntryType entryType)
		{
			TraceEventType eventType;

			switch (entryType)
			{
				case EventLogEntryType.Error:
					eventType = TraceEventType.Error;
					break;

				case EventLogEntryType.Warning:
					eventType = TraceEventType.Warning;
					break;

				default:
					eventType = TraceEventType.Information;
					break;
			}

			traceSource.TraceEvent(eventType, 0, message);
		}
	}
}
