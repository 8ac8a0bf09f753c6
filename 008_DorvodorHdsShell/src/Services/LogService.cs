/*
 * Holds the product label and time format for the ILogService implementation.
 */
using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.Services
{
	public class LogService : ILogService
	{
		#region Fields

		private const string productString = "eTechnician";
		/// <summary>
		/// In .NET, hh is the 12-hour clock with no AM/PM, so 14:05:09.123 formats as 02:05:09.123.
		/// </summary>
		private const string newTimeString = "hh:mm:ss.fff";

		#endregion Fields
	}
}
