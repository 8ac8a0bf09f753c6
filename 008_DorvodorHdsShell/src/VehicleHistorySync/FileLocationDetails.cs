/*
 * Identifies a stored file by its session, its activity log entry, the Type of that entry and its
 * file name. All four are fixed by the constructor and read-only afterwards, and null arguments
 * are kept as given.
 */
using System;
using Dorvodor.Hds.Shell.Models.VehicleHistory;

namespace Dorvodor.Hds.Shell.VehicleHistorySync
{
	public class FileLocationDetails
	{
		public FileLocationDetails(string session, string activityLogEntryId, Type entryType, string fileName)
		{
			this.session = session;
			this.activityLogEntryId = activityLogEntryId;
			this.entryType = entryType;
			this.fileName = fileName;
		}

		public string Session
		{
			get
			{
				return session;
			}
		}

		public string ActivityLogEntryId
		{
			get
			{
				return activityLogEntryId;
			}
		}

		public Type EntryType
		{
			get
			{
				return entryType;
			}
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
		}

		private readonly string session;

		private readonly string activityLogEntryId;

		private readonly Type entryType;

		private readonly string fileName;
	}
}
