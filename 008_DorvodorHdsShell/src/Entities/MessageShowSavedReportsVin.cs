/*
 * Holds one VIN string, which only the class itself can set.
 */
namespace Dorvodor.Hds.Shell.Entities
{
    public class MessageShowSavedReportsVin
    {
        public string Vin { get; private set; } = null;
    }
}
