/*
 * Numbers enumerated tests; its only member has the fixed value 105.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum EnumeratedTestId
    {
        ResetDPFDataGM = 105,
    }
}
