using System.Diagnostics;

/// <summary>generic parameter declaration</summary> 
internal sealed class GenericParameterType : TypeDescriptor {
    /// <summary>tag</summary> 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private object tag;

    /// <summary>ordinal</summary> 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int ordinal;

    /// <summary>tag</summary> 
    public object GetTag() {
        return this.tag;
    }

    /// <summary>tag</summary> 
    public void SetTag(object value) {
        this.tag = value;
    }

    /// <summary>ordinal</summary> 
    public int GetOrdinal() {
        return this.ordinal;
    }

    /// <summary>ordinal</summary> 
    public void SetOrdinal(int value) {
        this.ordinal = value;
    }

    /// <summary>Gets the metadata kind</summary> 
    public override int Kind {
        get {
            int result = 1;
            return result;
        }
    }


    /// <summary>Gets a value indicating whether the type is a generic parameter</summary> 
    public override bool IsGenericParameter {
        get {
            return true;
        }
    }


    /// <summary>constructor</summary> 
    public GenericParameterType(string name) : base(name) {
    }
}
