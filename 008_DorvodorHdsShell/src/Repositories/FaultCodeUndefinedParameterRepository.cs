/*
 * Overrides the base repository's Path with the relative CSV file for fault codes.
 */
namespace Dorvodor.Hds.Shell.Repositories
{
    public class FaultCodeUndefinedParameterRepository : AbstractUndefinedParameterRepository
    {
        public override string Path => "Data/FaultCodes.Scrub.Undefined.csv";
    }
}
