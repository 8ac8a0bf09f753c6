/*
 * A note with an id, a creation time and text content.
 */
using System;

namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryLogNote
	{
		public string Id { get; set; }
		public DateTime CreationDate { get; set; }
		public string Content { get; set; }
	}
}
