/*
 * Describes one session found by a cloud search: the vehicle's VIN and unit number, the session
 * date and identifier, and the components involved. Components appear both as plain names and as
 * VehicleHistoryComponentSummary objects, and counts of recordings, reports and notes are kept.
 * Setters store whatever they are given; both lists stay null until assigned and the counts start
 * at 0.
 */
using System;
using System.Collections.Generic;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
	public class SessionsSearchResult
	{
		public string Vin
		{
			get
			{
				return vin;
			}
			set
			{
				vin = value;
			}
		}

		public string UnitNumber
		{
			get
			{
				return unitNumber;
			}
			set
			{
				unitNumber = value;
			}
		}

		public DateTime SessionDate
		{
			get
			{
				return sessionDate;
			}
			set
			{
				sessionDate = value;
			}
		}

		public List<string> Components
		{
			get
			{
				return components;
			}
			set
			{
				components = value;
			}
		}

		public List<VehicleHistoryComponentSummary> ComponentsSummaries
		{
			get
			{
				return componentsSummaries;
			}
			set
			{
				componentsSummaries = value;
			}
		}

		public string Session
		{
			get
			{
				return session;
			}
			set
			{
				session = value;
			}
		}

		/// <summary>
		/// The counts are stored as given and are not derived from any list held here.
		/// </summary>
		public int RecordingsCount
		{
			get
			{
				return recordingsCount;
			}
			set
			{
				recordingsCount = value;
			}
		}

		public int ReportsCount
		{
			get
			{
				return reportsCount;
			}
			set
			{
				reportsCount = value;
			}
		}

		public int NotesCount
		{
			get
			{
				return notesCount;
			}
			set
			{
				notesCount = value;
			}
		}

		private string vin;

		private string unitNumber;

		private DateTime sessionDate;

		private List<string> components;

		private List<VehicleHistoryComponentSummary> componentsSummaries;

		private string session;

		private int recordingsCount;

		private int reportsCount;

		private int notesCount;
	}
}
