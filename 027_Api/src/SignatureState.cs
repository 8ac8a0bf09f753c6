/// <summary>signature state</summary> 
internal sealed class SignatureState {
    public int StartIndex;

    public int EndIndex;

    public int Depth;

    public int Index;

    public int Offset;

    public TypeDescriptor Target;

    public int Marker;


    /// <summary>constructor</summary> 
    public SignatureState() : base() {
    }
}
