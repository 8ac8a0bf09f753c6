namespace Dorvodor.Hds.Common
{
	/// <summary>
	/// The date filters of the vehicle history lists, and the mark of a missing value.
	/// </summary>
	public static class HdsConstants
	{
		public const string ThisWeek = "This week";
		public const string LastWeek = "Last week";
		public const string Calendar = "Calendar month";
		public const string Last30Days = "Last 30 days";
		public const string Last90Days = "Last 90 days";
		public const string ThisYear = "This year";
		public const string LastYear = "Last year";
		public const string Custom = "Custom";

		/// <summary>
		/// Shown where a value is missing.
		/// </summary>
		public const string Dash = "-";
	}
}
