/*
 * Strips a trailing " - {Protocol} - Ch{n}" or " - {Protocol}" suffix from a component's
 * description, and parses the channel number into Channel when one is present.
 */
using System;

namespace Dorvodor.VehicleHistory.Data
{
	class VehicleHistoryComponentNormalizer
	{
		public void NormalizeDescription(VehicleHistoryComponent component)
		{
			int protocolIndex = component.Description.LastIndexOf($" - {component.Protocol} - Ch", StringComparison.Ordinal);
			if (protocolIndex == -1)
			{
				HandleProtocolOnly(component);
				return;
			}

			// Example: "Engine - J1939 - Ch2" with protocol J1939 gives Channel 2 and description
			// "Engine"; int.Parse throws if the text after " - Ch" is not a number.
			int channelIndex = component.Description.LastIndexOf(" - Ch", StringComparison.Ordinal) + " - Ch".Length;
			component.Channel = int.Parse(component.Description.Substring(channelIndex));
			component.Description = component.Description.Substring(0, protocolIndex);
		}

		private static void HandleProtocolOnly(VehicleHistoryComponent component)
		{
			var protocolString = $" - {component.Protocol}";
			// A null or empty protocol leaves the description unchanged.
			if (string.IsNullOrEmpty(component.Protocol) || !component.Description.EndsWith(protocolString))
				return;

			int protocolIndex = component.Description.LastIndexOf(protocolString, StringComparison.Ordinal);
			if (protocolIndex > -1)
			{
				component.Description = component.Description.Substring(0, protocolIndex);
			}
		}
	}
}
