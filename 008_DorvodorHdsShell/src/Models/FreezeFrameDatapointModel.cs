/*
 * Holds one datapoint's description, first and last values and units as strings, and builds
 * display texts that add the units after the value.
 */
using Dorvodor.IQ.Snapshot;

namespace Dorvodor.Hds.Shell.Models
{
	public class FreezeFrameDatapointModel
	{
		public FreezeFrameDatapointModel(string description, string firstValue, string lastValue, string units)
		{
			Description = description;
			FirstValue = firstValue;
			LastValue = lastValue;
			Units = units;
		}

		public string Description { get; private set; }

		public string FirstValue { get; private set; }

		/// <summary>
		/// Units that are null, empty or whitespace leave the value bare; for example, "12.5" with
		/// units "psi" gives "12.5 psi".
		/// </summary>
		public string FirstValueWithUnits => string.IsNullOrWhiteSpace(this.Units)
			? this.FirstValue
			: this.FirstValue + " " + this.Units;

		public string LastValue { get; private set; }

		public string LastValueWithUnits => string.IsNullOrWhiteSpace(this.Units)
			? this.LastValue
			: this.LastValue + " " + this.Units;

		public string Units { get; private set; }
	}
}
