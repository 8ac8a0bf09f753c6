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
	}
}
