/*
 * Holds a changed parameter's old and new values in English and metric form, each with its units.
 */
namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryChangeParameter
	{
		public string Description { get; set; }
		public string EnglishOldValue { get; set; }
		public string MetricOldValue { get; set; }
		public string EnglishNewValue { get; set; }
		public string MetricNewValue { get; set; }
		public string EnglishUnits { get; set; }
		public string MetricUnits { get; set; }

		public string ChangeParameterDescription => Description;

		/// <summary>
		/// With value "12" and units "" or null, the result is "12", because Trim drops the joining
		/// space.
		/// </summary>
		public string ChangeParameterOldValueWithUnit => (EnglishOldValue + " " + EnglishUnits).Trim();

		public string ChangeParameterNewValueWithUnit => (EnglishNewValue + " " + EnglishUnits).Trim();
	}
}
