/*
 * Holds a component's description with its own lists of faults, datapoints and detail strings. It
 * can reduce itself to a base-class summary with just the description, address, protocol, channel
 * and application name.
 */
using System.Collections.Generic;

namespace Dorvodor.VehicleHistory.Data
{
	public class VehicleHistoryComponent : VehicleHistoryComponentSummary
	{
		public VehicleHistoryComponent(string description) : this(description, null) { }

		public VehicleHistoryComponent(string description, List<string> componentDetails)
		{
			Description = description;
			Faults = new List<VehicleHistoryFault>();
			Datapoints = new List<VehicleHistoryDatapoint>();
			// A null details list is replaced here by an empty list.
			ComponentDetails = componentDetails ?? new List<string>();
		}

		public List<VehicleHistoryFault> Faults { get; set; }
		public List<VehicleHistoryDatapoint> Datapoints { get; set; }
		public List<string> ComponentDetails { get; set; }

		public string Name => Description;

		/// <summary>
		/// Each read builds a new summary object, so later changes to that summary don't reach this
		/// component.
		/// </summary>
		public VehicleHistoryComponentSummary Summary => GetComponentSummary();

		public VehicleHistoryComponentSummary GetComponentSummary()
		{
			return new VehicleHistoryComponentSummary
			{
				Description = Description,
				SourceAddress = SourceAddress,
				Protocol = Protocol,
				Channel = Channel,
				ApplicationName = ApplicationName
			};
		}
	}
}
