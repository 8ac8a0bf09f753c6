/*
 * Overrides the base repository's Path with the relative CSV file for undefined VINs.
 */
namespace Dorvodor.Hds.Shell.Repositories
{
	public class InvalidCheckDigitVinsRepository : AbstractUndefinedParameterRepository
	{
		#region Public Properties

		public override string Path => "Data/Vins.Undefined.Scrub.csv";

		#endregion
	}
}
