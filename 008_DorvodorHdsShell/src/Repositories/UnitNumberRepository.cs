using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Repositories
{
	public partial class UnitNumberRepository : IUnitNumberRepository
	{
		/// <summary>
		/// Key kept for the stored unit number file; readonly, so it is fixed once the repository
		/// is built.
		/// </summary>
		private readonly byte[] key;

		/// <summary>
		/// Maps VIN to unit number.
		/// </summary>
		private Dictionary<string, string> unitNumbers;

		private string filePath;
	}
}
