/// <summary>
/// Shared render constants: a reader name, text and flag literals, and a writable IsEnabled switch.
/// </summary>
internal class RenderDefaults {
    public const string SvgReaderName="ReaderSvg";
    public const string EmptyText="";public const bool FalseFlag=false;public const bool TrueFlag=true;public const string NullText=null;
    public static bool IsEnabled=true;
    public static readonly int[] ValueList=null;
}
