/*
 * Holds the product label and time format for the ILogService implementation.
 */
using System;
using System.Diagnostics;

namespace Dorvodor.Hds.Shell.Services
{
	public class LogService : ILogService
	{
		#region Fields

		private const string productString = "eTechnician";
		/// <summary>
		/// In .NET, hh is the 12-hour clock with no AM/PM, so 14:05:09.123 formats as 02:05:09.123.
		/// </summary>
		private const string newTimeString = "HH:mm:ss.fff";

		#endregion Fields

		public void WriteError(Exception exception)
		{
			WriteLine("ERROR: " + exception);
		}

		public void WriteError(string message, Exception exception)
		{
			WriteLine("ERROR: " + message + " " + exception);
		}

		public void WriteWarning(string message, Exception exception)
		{
			WriteLine("WARNING: " + message + " " + exception);
		}

		public void WriteLine(string message)
		{
			Trace.WriteLine(DateTime.Now.ToString(newTimeString) + " " + productString + ": " + message);
		}

		public void WriteLine(string format, params object[] args)
		{
			WriteLine(string.Format(format, args));
		}
	}
}
