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
        Greater = Minimum,
        TriggerAbove = Minimum,
        LowerLimit = Minimum,
        AllowLow = Minimum,
        UnitIsGreaterThan = Minimum,
        LessThan = Maximum,
        TriggerUnder = Maximum,
        UpperLimit = Maximum,
        AllowHigh = Maximum,
        UnitIsLessThan = Maximum,
        // Torlalor states its preconditions as "limit <op> reading" (KOER: 400 <= engine speed).
        LessThanOrEqual = Minimum,
        GreaterThanOrEqual = Maximum,
        Equals = Equal,
        EqualToValue = Equal,
        AllowEqual = Equal,
        UnitIsEqual = Equal
    }
}
