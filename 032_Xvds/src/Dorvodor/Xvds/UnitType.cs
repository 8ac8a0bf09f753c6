namespace Dorvodor.Xvds
{
    /// <summary>
    /// Indicates the unit type returned by a datapoint that returns one of several possible unit types.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// No explicit values are given, so Metric is 0 and also the default; reordering the
        /// members would change the stored numbers.
        /// </summary>
        Invalid = -1,
        Metric,
        English,
        Alternate,
        Raw
    }
}
