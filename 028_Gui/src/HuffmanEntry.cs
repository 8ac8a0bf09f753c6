/// <summary>
/// Pairs a symbol with its code length; ReadDynamicTables fills Length.
/// </summary>
internal struct HuffmanEntry
{
    public int Symbol;

    public int Length;
}
