using System.Diagnostics;

/// <summary>metadata item</summary> 
internal class MetadataItem {
    private string name;

    /// <summary>declaring type</summary> 
    public TypeDescriptor declaringType;

    /// <summary>flags</summary> 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int rawFlags;


    /// <summary>flags</summary> 
    public int GetFlags() {
        return this.rawFlags;
    }

    /// <summary>flags</summary> 
    public void SetFlags(int value) {
        this.rawFlags = value;
    }


    /// <summary>Gets the kind tag from the upper eight bits of the flags</summary> 
    public int GetKindTag() {
        int result = this.GetFlags() >> 24;
        return result;
    }


    /// <summary>Gets the value index from the lower 24 bits of the flags</summary> 
    public int GetValueIndex() {
        int result = this.GetFlags() & 16777215;
        return result;
    }


    /// <summary>Gets the runtime name</summary> 
    public virtual string Name {
        get {
            return this.name;
        }


        set {
            this.name = value;
        }
    }


    /// <summary>constructor</summary> 
    public MetadataItem() : base() {
        this.name = "";
    }


    /// <summary>constructor</summary> 
    public MetadataItem(string name) : base() {
        this.name = name;
    }
}
