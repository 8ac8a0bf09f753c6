/*
 * Results of checking a unit number: valid, or the specific reason it failed.
 */
namespace Dorvodor.Hds.Shell.Models
{
	public enum UnitNumberStatus
	{
		None,
		Valid,
		Empty,
		TooShort,
		TooLong,
		InvalidCharacters
	}
}
