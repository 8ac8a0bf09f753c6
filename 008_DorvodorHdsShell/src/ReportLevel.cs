/// <summary>
/// Four report levels, None through High, with explicit values zero to three.
/// </summary>
internal enum ReportLevel
{
    None = 0,
    Low = 1,
    Medium = 2,
    High = 3,
}
