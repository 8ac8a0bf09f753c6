/*
 * Holds one test result entry from the vehicle history cloud: its creation time, its owning
 * activity log entry, the recording and report files tied to it, and text describing the test and
 * its result. Either file may stay null, since nothing here sets or checks them.
 */
using System;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
	public class TestResultEntryDto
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

		public RecordingFile RecordingFile
		{
			get
			{
				return recordingFile;
			}
			set
			{
				recordingFile = value;
			}
		}

		public ReportFile ReportFile
		{
			get
			{
				return reportFile;
			}
			set
			{
				reportFile = value;
			}
		}

		public string TestDescription
		{
			get
			{
				return testDescription;
			}
			set
			{
				testDescription = value;
			}
		}

		public string ResultDescription
		{
			get
			{
				return resultDescription;
			}
			set
			{
				resultDescription = value;
			}
		}

		private DateTime creationDate;

		private string activityLogEntryId;

		private RecordingFile recordingFile;

		private ReportFile reportFile;

		private string testDescription;

		private string resultDescription;
	}
}
