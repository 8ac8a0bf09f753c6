using System.Diagnostics;

/// <summary>type declared by index reference</summary> 
internal sealed class IndexReferenceType : TypeDescriptor {
    /// <summary>linked index</summary> 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int linkedIndex;

    /// <summary>linked index</summary> 
    public int GetLinkedIndex() {
        return this.linkedIndex;
    }

    /// <summary>linked index</summary> 
    public void SetLinkedIndex(int value) {
        this.linkedIndex = value;
    }

    /// <summary>constructor</summary> 
    public IndexReferenceType(int linkedIndex) {
        this.SetLinkedIndex(linkedIndex);
    }


    /// <summary>Gets a value indicating whether the type is an index reference</summary> 
    public override bool IsIndexReference {
        get {
            return true;
        }
    }
}
