/*
 * Names the comparison a trigger uses, with None as the default zero value.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum TriggerType
    {
        None,
        Minimum,
        Maximum,
        Equal,
        NotEqual
    }
}
