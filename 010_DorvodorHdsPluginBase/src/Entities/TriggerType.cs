namespace Dorvodor.Hds.Plugin.Base.Entities
{
    public enum TriggerType
    {
        None,
        Minimum,
        Maximum,
        Equal,
        NotEqual,
        InRange
    }
}
