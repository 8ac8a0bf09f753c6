/*
 * A recording's file name and duration, both given at construction and settable later.
 */
using System;

namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryRecording
	{
		public VehicleHistoryRecording(string fileName, TimeSpan duration)
		{
			FileName = fileName;
			Duration = duration;
		}

		public string FileName { get; set; }
		public TimeSpan Duration { get; set; }
	}
}
