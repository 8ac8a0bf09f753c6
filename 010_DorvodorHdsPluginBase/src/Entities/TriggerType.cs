namespace Dorvodor.Hds.Plugin.Base.Entities
{
    public enum TriggerType
    {
        None,
        Minimum,
        Maximum,
        Equal,
        NotEqual,
        InRange,

        // The names the plugins use for the same checks.
        GreaterThan = Minimum,
        GreaterThanOrEqual = Minimum,
        Greater = Minimum,
        TriggerAbove = Minimum,
        LowerLimit = Minimum,
        AllowLow = Minimum,
        UnitIsGreaterThan = Minimum,
        LessThan = Maximum,
        LessThanOrEqual = Maximum,
        TriggerUnder = Maximum,
        UpperLimit = Maximum,
        AllowHigh = Maximum,
        UnitIsLessThan = Maximum,
        Equals = Equal,
        EqualToValue = Equal,
        AllowEqual = Equal,
        UnitIsEqual = Equal
    }
}
