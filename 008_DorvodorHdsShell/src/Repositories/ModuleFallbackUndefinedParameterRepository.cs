/*
 * Overrides the base repository's Path with the relative CSV file for module fallbacks.
 */
namespace Dorvodor.Hds.Shell.Repositories
{
    public class ModuleFallbackUndefinedParameterRepository : AbstractUndefinedParameterRepository
    {
        public override string Path => "Data/ModuleFallback.Scrub.Undefined.csv";
    }
}
