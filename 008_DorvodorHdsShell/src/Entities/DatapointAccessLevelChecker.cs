using System.Text;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
	/// <summary>
	/// Collects access level messages for datapoints in a text builder.
	/// </summary>
	public class DatapointAccessLevelChecker
	{
		private StringBuilder builder;

		private readonly IXvdsDatapoint datapoint;

		public DatapointAccessLevelChecker()
		{
		}

		public DatapointAccessLevelChecker(IXvdsDatapoint datapoint)
		{
			this.datapoint = datapoint;
			datapoint.UpdateAttributes(DatapointAttributes.ReadAccessLevel | DatapointAttributes.WriteAccessLevel);
		}

		/// <summary>
		/// The level the datapoint asks of the tool: the higher of its read and write levels.
		/// </summary>
		public Dorvodor.Hds.Common.Entities.AccessLevel AccessLevel => (Dorvodor.Hds.Common.Entities.AccessLevel)System.Math.Max(datapoint.ReadAccessLevel, datapoint.WriteAccessLevel);

		/// <summary>
		/// Whether the datapoint belongs to the category of that name.
		/// </summary>
		public bool HasDatapointCategory(string categoryName, IXvdsDatapoint datapoint) => datapoint.Category?.Name == categoryName;
	}
}
