/*
 * Gets and sets a VIN's unit number, with length bounds and a status check.
 */
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IUnitNumberService
	{
		int MinimumLength { get; }
		int MaximumLength { get; }

        string GetUnitNumber(string vin);
		UnitNumberStatus GetStatus(string unitNumber);
		void SetUnitNumber(string vin, string unitNumber);
	}
}
