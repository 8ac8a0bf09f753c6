/*
 * Holds one changed-parameter entry from the vehicle history cloud. It records when the entry was
 * created, the activity log entry it belongs to and a description. It also holds the old and new
 * values, each in English and metric form, with their unit labels. It is a plain holder with no
 * checks, and every value but the date is a string, so no unit conversion happens here.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
	public class ChangeParameterEntryDto
	{
		public DateTime CreationDate
		{
			get
			{
				return creationDate;
			}
			set
			{
				creationDate = value;
			}
		}

		public string ActivityLogEntryId
		{
			get
			{
				return activityLogEntryId;
			}
			set
			{
				activityLogEntryId = value;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// The four value properties pair with EnglishUnits and MetricUnits: a reader picks one
		/// system and takes that system's old value, new value and unit label together.
		/// </summary>
		public string EnglishOldValue
		{
			get
			{
				return englishOldValue;
			}
			set
			{
				englishOldValue = value;
			}
		}

		public string MetricOldValue
		{
			get
			{
				return metricOldValue;
			}
			set
			{
				metricOldValue = value;
			}
		}

		public string EnglishNewValue
		{
			get
			{
				return englishNewValue;
			}
			set
			{
				englishNewValue = value;
			}
		}

		public string MetricNewValue
		{
			get
			{
				return metricNewValue;
			}
			set
			{
				metricNewValue = value;
			}
		}

		public string EnglishUnits
		{
			get
			{
				return englishUnits;
			}
			set
			{
				englishUnits = value;
			}
		}

		public string MetricUnits
		{
			get
			{
				return metricUnits;
			}
			set
			{
				metricUnits = value;
			}
		}

		private DateTime creationDate;

		private string activityLogEntryId;

		private string description;

		private string englishOldValue;

		private string metricOldValue;

		private string englishNewValue;

		private string metricNewValue;

		private string englishUnits;

		private string metricUnits;
	}
}
