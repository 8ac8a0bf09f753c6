/*
 * Gets and stores one unit number for each VIN.
 */
namespace Dorvodor.Hds.Shell.Repositories
{
	public interface IUnitNumberRepository
	{
		string GetUnitNumber(string vin);

		void SetUnitNumber(string vin, string unitNumber);
	}
}
